/*
 * Drives the app end to end. Each test makes a Phone over a fresh temporary preferences file,
 * starts the app and types actions as a user would. It then checks the text screen Phone returns,
 * the captured console output and the stored JSON. The constructor calls
 * TicketServer.EnsureStarted before every test, and purchases changed by one test stay changed for
 * later ones. Dispose restores the console and deletes the preferences file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LogicCollection;
using Newtonsoft.Json.Linq;
using PhoneHost;
using Xunit;

namespace ZalvaVio.Tests
{
    /// <summary>
    /// Each job through App and its real pages, view models and handlers, on the phone stand-in
    /// and the ticket server stand-in.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A new GUID name per test instance, so no test reads preferences another wrote; Start
        /// writes any seeded JSON here before the Phone loads it.
        /// </summary>
        readonly string preferences = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

        /// <summary>
        /// Opened links, beeps, vibrations and closing are reported only by Console.WriteLine, so
        /// tests read them from this writer rather than from the screen text.
        /// </summary>
        readonly StringWriter output = new StringWriter();

        /// <summary>
        /// Saved before the constructor redirects output, so Dispose can put it back.
        /// </summary>
        readonly TextWriter console = Console.Out;

        Phone phone;

        string screen;

        public JobTests()
        {
            TicketServer.EnsureStarted();
            Console.SetOut(output);
            // The test waits on a pool thread where the phone's program waits on its own, so the
            // app's delays would queue behind the pool's slow growth.
            ThreadPool.SetMinThreads(8, 8);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(preferences);
        }

        /// <summary>
        /// Calling Start again builds a new Phone and App over the same preferences file, which is
        /// how tests check what survives a restart.
        /// </summary>
        void Start(string stored = null)
        {
            // As in the phone stand-in's own program: xunit's context would wait for every async
            // command, and one behind an alert that a test leaves open never ends.
            SynchronizationContext.SetSynchronizationContext(null);

            if (stored != null)
            {
                File.WriteAllText(preferences, stored);
            }

            phone = new Phone(preferences);
            screen = phone.Start();
        }

        void Do(params string[] actions)
        {
            foreach (var action in actions)
            {
                screen = phone.Do(action);
            }
        }

        /// <summary>
        /// Logs in with an account the ticket server accepts, as
        /// LogInReachesTheMainPageAndStoresTokenAndUser asserts; the screen after tapping Login is
        /// left in screen.
        /// </summary>
        void LogIn(string stored = null)
        {
            Start(stored);
            Do("type EmailEntry scanner@events.example", "type PasswordEntry scan-2026", "tap Login");
        }

        /// <summary>
        /// Reads the file afresh on each use, since StorageHandler rewrites it on every save.
        /// </summary>
        JObject Stored => JObject.Parse(File.ReadAllText(preferences));

        [Fact]
        public void OpensOnLoginWithTheRememberedCredentials()
        {
            Start("{\"password_preferences\": \"door@events.example\", \"user_preferences\": \"door-2026\", \"rememberme\": true}");

            Assert.Contains("[EmailEntry: door@events.example]", screen);
            // Phone shows a password as one asterisk per character, so the nine-character stored
            // password gives nine.
            Assert.Contains("[PasswordEntry: *********]", screen);
            Assert.Contains("1[on] Remember me", screen);
        }

        [Fact]
        public void LogInReachesTheMainPageAndStoresTokenAndUser()
        {
            LogIn();
            Assert.Contains("== Wolf of Events ==", screen);

            Do("menu");
            Assert.Contains("Mara Jovic", screen);
            Assert.Equal("Mara Jovic", (string)Stored["username_preferences"]);
            // The server's token is 24 random bytes written as hex, hence 48 characters.
            Assert.Equal(48, ((string)Stored["token_preferences"]).Length);
        }

        [Fact]
        public void WrongPasswordIsRefusedAndEmptyFieldsDisableLogin()
        {
            Start();
            Do("type EmailEntry scanner@events.example");
            // With only the email typed, the Login button renders as disabled.
            Assert.Contains("(Login) disabled", screen);

            Do("type PasswordEntry wrong", "tap Login");
            Assert.Contains("! Error: Wrong login or password [Ok]", screen);
        }

        [Fact]
        public void RememberMeKeepsOrClearsTheCredentials()
        {
            Start();
            // Phone numbers switches in render order, and the first on the login page is Remember
            // me.
            Do("toggle 1", "type EmailEntry scanner@events.example", "type PasswordEntry scan-2026", "tap Login");
            Start();
            Assert.Contains("[EmailEntry: scanner@events.example]", screen);
            Assert.Contains("1[on] Remember me", screen);

            // Turning it off and logging in again with the fields still filled clears the stored
            // credentials, so the next start shows empty fields.
            Do("toggle 1", "tap Login");
            Start();
            Assert.Contains("[EmailEntry: ]", screen);
            Assert.Contains("[PasswordEntry: ]", screen);
        }

        [Fact]
        public void LoginLabelsOpenTheResetLinkAndFocusTheFields()
        {
            Start();
            Do("tap Reset password");
            // Opening a link only prints it, so the check reads the console rather than the
            // screen.
            Assert.Contains("* opened https://app.eventsportal.example/forgotten-password", output.ToString());

            Do("tap Email");
            Assert.Contains("[EmailEntry: ] <focused>", screen);

            Do("tap Password");
            // The line break right after the empty email entry shows it lost its focused mark when
            // the password took focus.
            Assert.Contains("[EmailEntry: ]" + Environment.NewLine, screen);
            Assert.Contains("[PasswordEntry: ] <focused>", screen);
        }

        [Fact]
        public void SideMenuOpensEachEntry()
        {
            LogIn();
            // The menu is reopened before each tap, since after a tap the screen shows the detail
            // page again.
            Do("menu", "tap Settings");
            Assert.Contains("== Settings ==", screen);
            Do("menu", "tap Licenses");
            Assert.Contains("== Licenses ==", screen);
            Do("menu", "tap Get transaction");
            Assert.Contains("== Get transaction ==", screen);

            Do("menu", "tap Go to website");
            Assert.Contains("* opened http://scanner-api.example/", output.ToString());

            Do("menu", "tap About");
            Assert.Contains("! Wolf of Events: version 1.0.0.0 [OK]", screen);

            Do("ok", "menu", "tap Logout");
            // The logout alert has no title, hence the empty part before the colon.
            Assert.Contains("! : You want to log out? [OK/Cancel]", screen);
            Do("ok");
            Assert.Contains("[EmailEntry: ]", screen);
        }

        [Fact]
        public void ScanningShowsThePurchaseOrSaysWhyNot()
        {
            // Beep on and vibrate off are seeded, so the scan must print a beep and no vibration.
            LogIn("{\"beep\": true, \"vibrate\": false}");
            Do("tap Scan ticket");
            Assert.Contains("== Scan ticket code ==", screen);

            Do("scan T-1001");
            Assert.Contains("== Transaction details ==", screen);
            Assert.Contains("Transaction ID: T-1001", screen);
            Assert.Contains("Full Name: Ana Novak", screen);
            Assert.Contains("Event Name: Winter Jazz Night", screen);
            Assert.Contains("No. of tickets available: 3", screen);
            Assert.Contains("* beep", output.ToString());
            Assert.DoesNotContain("vibrated", output.ToString());

            Do("tap Scan new code", "scan T-1002");
            // T-1002 ends in the no-tickets alert, and T-9999 matches no purchase, so the server
            // answers not found and the app reports a wrong code.
            Assert.Contains("! : No tickets available [Ok]", screen);
            Do("ok", "tap Scan new code", "scan T-9999");
            Assert.Contains("! Error: Wrong QR code [OK]", screen);
            // A bare scan hands Read the empty string.
            Do("ok", "tap Scan new code", "scan");
            Assert.Contains("! Warning: Scanned result is empty [OK]", screen);
        }

        [Fact]
        public async Task AdmittingLowersTheQuantityAndAddsAHistoryRow()
        {
            LogIn("{\"vibrate\": true}");
            Do("tap Scan ticket", "scan T-1003");
            Assert.Contains("* vibrated for 2 s", output.ToString());
            // The slider starts at the purchase's three tickets, which is also its maximum.
            Assert.Contains("<3 of 3>", screen);

            Do("slide 0");
            Assert.Contains("(Accept ticket) disabled", screen);

            // Admitting one of three leaves two; back returns from the next scan page to the
            // details, which now list two history rows, so T-1003 held one before.
            Do("slide 1", "tap Accept ticket");
            Assert.Contains("== Scan new ticket code ==", screen);
            Do("back");
            Assert.Contains("No. of tickets available: 2", screen);
            Assert.Equal(2, screen.Split(Environment.NewLine).Count(line => line.StartsWith("- ")));
            Assert.Contains($"- 1 | {DateTime.Now:yyyy-MM-dd}", screen);

            // A second login admits one more ticket directly, leaving 1 on the server while this
            // screen still offers 2. Accepting again asks for 2, and the server's refusal text
            // reaches the alert.
            var token = (await LoginHandler.Login("door@events.example", "door-2026")).CurrentObject.Token;
            Assert.True((await TransactionHandler.SendTicket("T-1003", "1", token)).IsSuccess);
            Do("tap Accept ticket");
            Assert.Contains("! Error: Cannot admit 2: 1 left [OK]", screen);
        }

        [Fact]
        public void SettingsAreStoredAndReadBack()
        {
            LogIn();
            // On the settings page switch 1 is the beep and switch 2 the vibration; each toggle is
            // written to the file at once.
            Do("menu", "tap Settings", "toggle 1", "toggle 2");
            Assert.True((bool)Stored["beep"]);
            Assert.True((bool)Stored["vibrate"]);

            Do("menu", "tap Settings");
            Assert.Contains("1[on] Beep sound", screen);
            Assert.Contains("2[on] Vibrates", screen);
        }

        [Fact]
        public void LicensesShowEachCreditWithItsLink()
        {
            LogIn();
            Do("menu", "tap Licenses");
            // Phone renders HTML links as the text followed by the address in brackets, so
            // counting lines ending in a bracket counts the eight credits.
            Assert.Contains("Zxing (https://github.com/zxing/zxing/blob/master/LICENSE)", screen);
            Assert.Contains("OkHttp3 (square.github.io/okhttp)", screen);
            Assert.Equal(8, screen.Split(Environment.NewLine).Count(line => line.EndsWith(")")));
        }

        [Fact]
        public void BackClosesTheMenuThenAsksToExit()
        {
            LogIn();
            // With the menu open, back only closes it; a second back asks to exit, cancel keeps
            // the app, and back then ok closes it.
            Do("menu", "back");
            Assert.Contains("== Wolf of Events ==", screen);

            Do("back");
            Assert.Contains("! Warning: You want to exit? [Ok/Cancel]", screen);
            Do("cancel", "back", "ok");
            Assert.True(phone.IsClosed);
        }
    }
}
