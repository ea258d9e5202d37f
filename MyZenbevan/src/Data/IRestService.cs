/*
 * Contract for fetching all pieces, or one piece by id, asynchronously.
 */
using System.Threading.Tasks;
using MyZenbevan.Model;

namespace MyZenbevan.Data
{
    public interface IRestService
    {
        Task<Piece[]> getAllPieces();

        Task<Piece> getPiece(int id);
    }
}
