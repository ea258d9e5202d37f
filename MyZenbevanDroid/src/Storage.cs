using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using MyZenbevan.Data;
using MyZenbevan.Droid;
using MyZenbevan.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(Storage))]
namespace MyZenbevan.Droid
{
    /// <summary>
    /// Keeps the database and the downloaded pieces under ExternalStorageDirectory/MyZenbevan.
    /// </summary>
    public class Storage : IStorage
    {
        static readonly HttpClient client = new HttpClient();

        string Root
        {
            get { return Android.OS.Environment.ExternalStorageDirectory.Path + "/MyZenbevan/"; }
        }

        public string GetLocalFilePath(string filename)
        {
            return Root + "Library/" + filename;
        }

        /// <summary>
        /// Fetches pages 1..N of the piece whose source is url, N as the web service counts
        /// them. Returns the piece's folder, or "error" when the service can't be reached or has
        /// no pages; a failed download leaves nothing behind.
        /// </summary>
        public async Task<string> DownloadPiece(string url)
        {
            int pages = await App.restService.getPageNumber(url);
            if (pages < 1)
                return "error";

            string dir = GetPiecePath(url);
            try
            {
                Directory.CreateDirectory(dir);
                for (int page = 1; page <= pages; page++)
                {
                    File.WriteAllBytes(dir + page + ".jpg", await client.GetByteArrayAsync(url + page + ".jpg"));
                }
            }
            catch (Exception)
            {
                Directory.Delete(dir, true);
                return "error";
            }
            return dir;
        }

        public string GetPiecePath(Piece piece)
        {
            return GetPiecePath(piece.source);
        }

        /// <summary>
        /// A piece's folder follows its source's path, and ends in "/" so that a page number and
        /// ".jpg" can be appended.
        /// </summary>
        string GetPiecePath(string url)
        {
            return Root + new Uri(url).AbsolutePath.Trim('/') + "/";
        }

        public bool PieceExists(Piece piece)
        {
            return Directory.Exists(GetPiecePath(piece));
        }
    }
}
