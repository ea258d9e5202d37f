/*
 * Fetches piece data from the remote API with GET requests built on Constants.END_POINT, and
 * deserializes JSON bodies with Newtonsoft.Json. Every call swallows exceptions and non-success
 * statuses alike and returns null or 0, so callers cannot tell a failed request from an empty
 * answer. One HttpClient is shared by all three calls.
 */
using MyZenbevan.Helper;
using MyZenbevan.Model;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MyZenbevan.Data
{
    public class RestService : IRestService
    {
        HttpClient client;

        public RestService()
        {
            client = new HttpClient();
            // Bodies larger than 256,000 bytes make SendAsync fail, and the catch blocks then
            // return the default result.
            client.MaxResponseContentBufferSize = 256000;
        }

        public async Task<Piece[]> getAllPieces()
        {
            // The built-in END_POINT ends with "/", so the route name is appended directly.
            var uri = new Uri(Constants.END_POINT + "getAllPieces");
            var request = new HttpRequestMessage(HttpMethod.Get, uri);

            Piece[] pieces = null;
            try
            {
                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    pieces = JsonConvert.DeserializeObject<Piece[]>(content);
                }
            }
            catch (Exception)
            {
            }

            return pieces;
        }

        public async Task<Piece> getPiece(int id)
        {
            var uri = new Uri(Constants.END_POINT + "getPiece/" + id);
            var request = new HttpRequestMessage(HttpMethod.Get, uri);

            Piece piece = null;
            try
            {
                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    piece = JsonConvert.DeserializeObject<Piece>(content);
                }
            }
            catch (Exception)
            {
            }

            return piece;
        }

        /// <summary>
        /// The response body is expected to be a bare integer. Anything int.Parse rejects yields 0,
        /// as does a failed request.
        /// </summary>
        public async Task<int> getPageNumber(string source)
        {
            var uri = new Uri(Constants.END_POINT + "getPageNumber/" + source);
            var request = new HttpRequestMessage(HttpMethod.Get, uri);

            int pages = 0;
            try
            {
                var response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    pages = int.Parse(content);
                }
            }
            catch (Exception)
            {
            }

            return pages;
        }
    }
}
