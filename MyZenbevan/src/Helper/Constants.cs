/*
 * Holds app-wide constant data: the API base address and the option lists for categories, keys and
 * difficulties.
 */
using System.Collections.Generic;

namespace MyZenbevan.Helper
{
    public class Constants
    {
        public Constants() { }

        /// <summary>
        /// The ZENBEVAN_END_POINT environment variable replaces the built-in address when it is
        /// set. Either value must end with "/" because routes are appended to it.
        /// </summary>
        public static readonly string END_POINT = System.Environment.GetEnvironmentVariable("ZENBEVAN_END_POINT") ?? "http://203.0.113.10/api/zenbevan/";

        public static readonly List<string> CATEGORIES = new List<string> { "Ballade", "Etude", "Impromptu", "Mazurka", "Nocturne", "Orchestra", "Other", "Polonaise", "Prelude", "Rondo", "Scherzo", "Sonata", "Waltz" };

        /// <summary>
        /// These display names use "♭" rather than "b"; Helper.GetKeySignatureFromString turns them
        /// into the stored form.
        /// </summary>
        public static readonly List<string> KEY_SIGNATURES = new List<string> { "C Major", "A Minor", "G Major", "E Minor", "D Major", "B Minor", "A Major", "F# Minor", "E Major", "C# Minor", "B Major", "G# Minor", "F# Major", "E♭ Minor", "D♭ Major", "B♭ Minor", "A♭ Major", "F Minor", "E♭ Major", "C Minor", "B♭ Major", "G Minor", "F Major", "D Minor" };

        public static readonly List<string> DIFFICULTIES = new List<string> { "3.5", "4", "4.5", "5", "5.5", "6", "6.5", "7", "7.5", "8", "8.5", "9", "9.5", "10" };
    }
}
