/*
 * Wraps one SQLite connection for reading pieces and keeping favorites. The piece queries build
 * sqlite-net table queries that filter by category, difficulty range and key, sort by opus and
 * num, and return the pending task for the caller to await. The favorite methods instead block on
 * each query with Result or Wait, so they return only after the database has answered and can be
 * called from synchronous code such as button handlers.
 */
using MyZenbevan.Helper;
using MyZenbevan.Model;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MyZenbevan.Data
{
    public class MyZenbevanDatabase
    {
        readonly SQLiteAsyncConnection database;

        public MyZenbevanDatabase(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
        }

        public Task<List<Piece>> GetAllPiecesAsync()
        {
            return database.Table<Piece>().OrderBy(i => i.opus).OrderBy(i => i.num).ToListAsync();
        }

        public Task<List<Piece>> GetPiecesAsync(string category)
        {
            return database.Table<Piece>().Where(i => i.category == category).OrderBy(i => i.opus).OrderBy(i => i.num).ToListAsync();
        }

        /// <summary>
        /// A key of "0" means any key. Any other key is a display name from
        /// Constants.KEY_SIGNATURES and is converted to the stored form before comparing, so "F#
        /// Minor" is matched as "F#-m". Both difficulty bounds are inclusive.
        /// </summary>
        public Task<List<Piece>> GetFilteredPiecesAsync(string key,float diffMin, float diffMax)
        {
            if (key == "0")
                return database.Table<Piece>().Where(i => i.difficulty >= diffMin && i.difficulty <= diffMax).OrderBy(i => i.opus).OrderBy(i => i.num).ToListAsync();

            string key_sig = Helper.Helper.GetKeySignatureFromString(key);
            return database.Table<Piece>().Where(i => i.difficulty >= diffMin && i.difficulty <= diffMax && i.key_signature == key_sig).OrderBy(i => i.opus).OrderBy(i => i.num).ToListAsync();
        }

        /// <summary>
        /// Filters the same way as the overload above, and also requires an exact category match.
        /// </summary>
        public Task<List<Piece>> GetFilteredPiecesAsync(string key, float diffMin, float diffMax, string category)
        {
            if (key == "0")
                return database.Table<Piece>().Where(i => i.category == category && i.difficulty >= diffMin && i.difficulty <= diffMax).OrderBy(i => i.opus).OrderBy(i => i.num).ToListAsync();

            string key_sig = Helper.Helper.GetKeySignatureFromString(key);
            return database.Table<Piece>().Where(i => i.category == category && i.key_signature == key_sig && i.difficulty >= diffMin && i.difficulty <= diffMax).OrderBy(i => i.opus).OrderBy(i => i.num).ToListAsync();
        }

        /// <summary>
        /// Resolves to null when no piece has this id.
        /// </summary>
        public Task<Piece> GetPieceAsync(int id)
        {
            return database.Table<Piece>().Where(i => i.id == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The update task is started but not awaited, so the method returns before the row is
        /// written.
        /// </summary>
        public void UpdatePiecePage(int id, int pages)
        {
            database.QueryAsync<Piece>("UPDATE Piece SET pages = ? WHERE id = ?", pages, id);
        }

        /// <summary>
        /// Deletes the favorite row if one exists for this piece and otherwise inserts one, so two
        /// calls restore the original state.
        /// </summary>
        public void ToggleFavorite(int piece_id)
        {
            Favorite piece = database.Table<Favorite>().Where(i => i.piece_id == piece_id).FirstOrDefaultAsync().Result;
            if (piece == null)
            {
                piece = new Favorite { piece_id = piece_id };
                database.InsertAsync(piece).Wait();
            }
            else
                database.DeleteAsync(piece).Wait();
        }

        public bool IsFavorite(int piece_id)
        {
            Favorite piece = database.Table<Favorite>().Where(i => i.piece_id == piece_id).FirstOrDefaultAsync().Result;
            return (piece != null);
        }

        /// <summary>
        /// Runs one lookup per favorite row. A favorite whose piece id has no matching piece adds a
        /// null entry.
        /// </summary>
        public List<Piece> GetFavorites()
        {
            List<Favorite> favorites = database.Table<Favorite>().ToListAsync().Result;
            List<Piece> pieces = new List<Piece>();
            foreach(Favorite f in favorites) {
                pieces.Add(GetPieceAsync(f.piece_id).Result);
            }
            return pieces;
        }
    }
}
