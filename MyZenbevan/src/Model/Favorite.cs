/*
 * One row per favorited piece; piece_id is unique, so duplicates cannot be stored.
 */
using SQLite;


namespace MyZenbevan.Model
{
    public class Favorite
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; } //primary key

        [Unique]
        public int piece_id { get; set; }
    }
}
