/*
 * Holds the app's shared style values as static read-only strings, namely comma-separated padding
 * sets per platform and hex color codes, so any code that uses them must parse the text itself.
 */
namespace MyZenbevan
{
    public static class GlobalResources
    {
        /// <summary>
        /// Differs from the other padding sets only in its second value, which is 20 instead of 10.
        /// </summary>
        public static readonly string paddingIOS = "10, 20, 10, 10";
        public static readonly string paddingAndroid = "10, 10, 10, 10";
        public static readonly string paddingWinPhone = "10, 10, 10, 10";
        public static readonly string paddingSmall = "10, 10, 10, 10";

        /// <summary>
        /// Colors are six-digit hex RGB strings with a leading #, and the first two are both black.
        /// </summary>
        public static readonly string RegularTextColor = "#000000";
        public static readonly string MenuTextColor = "#000000";
        public static readonly string GrayTextColor = "#898989";

        /// <summary>
        /// ThemeBlue is the only saturated theme entry; the others are light pastel tints.
        /// </summary>
        public static readonly string ThemeBlue = "#00aeff";
        public static readonly string ThemeColor1 = "#f8d6fc";
        public static readonly string ThemeColor2 = "#c1fff5";
        public static readonly string ThemeCyan = "#bae6ff";
        public static readonly string ThemeGreen = "#d1ffe0";
        public static readonly string ThemeViolet = "#e0d6ff";
        public static readonly string ThemeYellow = "#f9f2d9";
        public static readonly string ThemeOrange = "#ffe4bc";
        public static readonly string ThemeRed = "#ffc9c9";

        public static readonly string GoldColor = "#FFD700";
        public static readonly string OrangeColor = "#fc5b20";
    }
}
