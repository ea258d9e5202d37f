/*
 * Contract for downloading pieces by URL and for resolving or checking their local file paths.
 */
using System.Threading.Tasks;
using MyZenbevan.Model;

namespace MyZenbevan.Data
{
    public interface IStorage
    {
        Task<string> DownloadPiece(string url);

        string GetPiecePath(Piece piece);

        bool PieceExists(Piece piece);

        string GetLocalFilePath(string filename);
    }
}
