/*
 * Shared static values: an animation duration, API endpoint URLs, page titles, keys for stored
 * preferences, and HTML anchor strings crediting third-party libraries.
 */
namespace Models.Utils
{
    public class Constants
    {
        /// <summary>
        /// This is the one field that is neither readonly nor const, so any code can change this
        /// shared uint at runtime.
        /// </summary>
        public static uint AnimationTime = 1500;

        /// <summary>
        /// The four API URLs share one host and each ends with a slash, so a path segment can be
        /// appended directly.
        /// </summary>
        public static readonly string BASE_URL = "https://scanner-api.example/api/ticket/";

        public static readonly string HISTORY_URL = "https://scanner-api.example/api/scan-ticket/";

        public static readonly string AUTH_URL = "https://scanner-api.example/api/token/";

        public static readonly string EVENT_URL = "https://scanner-api.example/api/tickets/";

        public static readonly string SETTINGS_TITLE = "Settings";

        public static readonly string MAIN_TITLE = "Wolf of Events";

        public static readonly string LICENSE_TITLE = "Licenses";

        /// <summary>
        /// Every preference key here is a distinct string, so values stored under different keys
        /// cannot overwrite each other.
        /// </summary>
        public static readonly string DETAILS = "details_preferences";

        public static readonly string HISTORY = "history_preferences";

        public static readonly string TOKEN = "token_preferences";

        public static readonly string USERNAME = "username_preferences";

        public static readonly string USER = "password_preferences";

        public static readonly string PASSWORD = "user_preferences";

        public static readonly string EMAIL = "email_preferences";

        public static readonly string STATUS = "status_preferences";

        public static readonly string NAME = "name_preferences";

        public static readonly string PROMOTOR = "promotor_preferences";

        public static readonly string APP_PREFS = "application_preferences";

        /// <summary>
        /// These three keys lack the _preferences suffix that the keys above use.
        /// </summary>
        public static readonly string VIBRATE = "vibrate";

        public static readonly string BEEP = "beep";

        public static readonly string REMEMBERME = "rememberme";

        /// <summary>
        /// Each library credit is an HTML anchor string and shows as a link only where it is
        /// rendered as HTML.
        /// </summary>
        public static readonly string ZXING = "<a href=\"https://github.com/zxing/zxing/blob/master/LICENSE\">Zxing</a>";

        public static readonly string RETROFIT2 = "<a href=\"https://square.github.io/retrofit\">Retrofit2</a>";

        public static readonly string MATERIAL = "<a href=\"https://github.com/rengwuxian/MaterialEditText#licenseE\">MaterialEditText</a>";

        public static readonly string SEEKBAR = "<a href=\"https://github.com/AnderWeb/discreteSeekBar\">DiscreteSeekBar</a>";

        public static readonly string FAB = "<a href=\"https://github.com/Clans/FloatingActionButton/blob/master/README.md#license\">Floating Action Button</a>";

        public static readonly string OKHTTP3 = "<a href=\"square.github.io/okhttp\">OkHttp3</a>";

        public static readonly string BUTTERKNIFE = "<a href=\"https://jakewharton.github.io/butterknife/\">Butterknife</a>";

        public static readonly string ICONS = "<a href=\"https://material.io/icons/\">Material icons</a>";

        /// <summary>
        /// A plain http host address, unlike the https API URLs above.
        /// </summary>
        public static readonly string WOE = "http://scanner-api.example";
    }
}
