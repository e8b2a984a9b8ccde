/*
 * Icon glyph characters from the Unicode private use area, which display as icons only in text
 * that uses a matching icon font.
 */
namespace Models.Utils
{
    public class FontAwesomeConstant
    {
        public const string PlayCircleWhite = "\uf01d";
        public const string PauseCircleWhite = "\uf28c";

        public const string Google = "\uf2b3";

        public const string Facebook = "\uf082";

        public const string Twitter = "\uf081";

        public const string LinkedIn = "\uf08c";

        public const string Telegram = "\uf2c6";

        public const string Circle = "\uf111";

        /// <summary>
        /// The uppercase hex escape gives the same character as a lowercase one would.
        /// </summary>
        public const string List = "\uF03A";
    }
}
