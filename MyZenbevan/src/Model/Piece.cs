/*
 * Maps one sheet-music piece to a SQLite table row and derives display strings from its fields.
 * key_signature is kept in a compact form such as "F#-m" and expanded by key_signature_str, which
 * reverses Helper.GetKeySignatureFromString.
 */
using SQLite;
using Xamarin.Forms;

namespace MyZenbevan.Model
{
    public class Piece
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; } //primary key
        public string opus { get; set; }
        public int num { get; set; }
        public string name { get; set; }
        public string key_signature { get; set; }
        public float difficulty { get; set; }
        public string category { get; set; }
        public string source { get; set; }
        public int pages { get; set; }

        /// <summary>
        /// For example, opus "28" with num 4 gives "Op. 28, No. 4", and num 0 gives "Op. 28".
        /// </summary>
        public string opus_num
        {
            //if there isn't a number, don't show the number
            get { return "Op. " + opus + (num > 0 ? ", No. " + num : ""); }
        }

        /// <summary>
        /// For opus "28", num 4, key "E-m", difficulty 4.5 and 3 pages, this yields "Op. 28, No. 4
        /// | E Minor | Df: 4.5 | Pg: 3".
        /// </summary>
        public string subtext
        {
            //if there isn't a number, don't show the number
            get { return "Op. " + opus + (num > 0 ? ", No. " + num : "") + " | " + key_signature_str + " | Df: " + difficulty + " | Pg: " + pages; }
        }

        /// <summary>
        /// Reads the letter, then branches on index 1: "#" is kept, "b" becomes "♭", and "-" means
        /// no accidental. The M or m after the hyphen picks Major or Minor, so "Eb-M" becomes "E♭
        /// Major". key_signature must be non-null and long enough for the indexes read.
        /// </summary>
        public string key_signature_str
        {
            get
            {
                string str = "";
                str += key_signature.Substring(0, 1);

                switch (key_signature.Substring(1, 1))
                {
                    case "#":
                        str += key_signature.Substring(1, 1);
                        if (key_signature.Substring(3, 1) == "M")
                            str += " Major";
                        else
                            str += " Minor";
                        break;
                    case "b":
                        str += "♭";
                        if (key_signature.Substring(3, 1) == "M")
                            str += " Major";
                        else
                            str += " Minor";
                        break;
                    case "-":
                        if (key_signature.Substring(2, 1) == "M")
                            str += " Major";
                        else
                            str += " Minor";
                        break;
                }
                return str;
            }
        }

        /// <summary>
        /// Both branches ask App.storage.PieceExists for this piece, so the result does not depend
        /// on the platform.
        /// </summary>
        public bool localExists => Device.OS == TargetPlatform.Android ? androidLocalExists() : iosLocalExists();

        private bool androidLocalExists()
        {
            return (App.storage.PieceExists(this));
        }

        private bool iosLocalExists()
        {
            return (App.storage.PieceExists(this));
        }
    }
}
