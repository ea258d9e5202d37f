/*
 * Static helpers: two HEAD probes that report whether a URL answers, and a converter from a
 * displayed key name to the key string stored on pieces.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace MyZenbevan.Helper
{
    public class Helper
    {
        /// <summary>
        /// Sends a HEAD request with a fresh client and returns true only for status 200. Other
        /// statuses and any exception give false, and the client is disposed in every case.
        /// </summary>
        public static async Task<bool> ImageExists(string url)
        {
            HttpClient client = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Head, url);
            try
            {
                HttpResponseMessage response = await client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                client.Dispose();
            }
        }

        /// <summary>
        /// Performs the same HEAD check as ImageExists.
        /// </summary>
        public static async Task<bool> LoadPage(string url)
        {
            HttpClient client = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Head, url);
            try
            {
                HttpResponseMessage response = await client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                client.Dispose();
            }
        }


        /// <summary>
        /// Keeps the tonic letter and an optional "#" or "b", then adds "-M" or "-m" from the
        /// "Ma"/"Mi" word. For example, "C Major" has a space at index 1 and "Ma" at index 2,
        /// giving "C-M"; "F# Minor" gives "F#-m"; "E♭ Minor" gives "Eb-m". Inputs shorter than the
        /// indexes read throw, and any other second character returns the letter alone.
        /// </summary>
        public static string GetKeySignatureFromString(string key_signature)
        {
            string str = "";
            str += key_signature.Substring(0, 1);

            switch (key_signature.Substring(1, 1))
            {
                case "#":
                    str += key_signature.Substring(1, 1);
                    if (key_signature.Substring(3, 2) == "Ma")
                        str += "-M";
                    else
                        str += "-m";
                    break;
                case "♭":
                    str += "b";
                    if (key_signature.Substring(3, 2) == "Ma")
                        str += "-M";
                    else
                        str += "-m";
                    break;
                case " ":
                    if (key_signature.Substring(2, 2) == "Ma")
                        str += "-M";
                    else
                        str += "-m";
                    break;
            }
            return str;
        }
    }
}
