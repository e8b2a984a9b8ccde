// Stands in for the phone: it starts the app as the platform project would, hands in the
// platform side of the app's interfaces, plays the renderers' part (pages it shows are enabled,
// focus and alerts are answered) and shows the page on top as text after each typed action.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Models.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZalvaVio;
using ZalvaVio.DependencyInterfaces;
using ZXing.Net.Mobile.Forms;

namespace PhoneHost
{
    public class Phone : IProgressDialogHandler, IAlertHandler, IAppStateHandler
    {
        readonly Dictionary<string, Action> taps = new Dictionary<string, Action>();

        readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

        readonly List<Switch> switches = new List<Switch>();

        Slider slider;

        Page top;

        MasterDetailPage mainPage;

        volatile string progress;

        volatile Alert alert;

        public bool IsClosed { get; private set; }

        public Phone(string preferencesPath)
        {
            PhonePlatform.Init();
            DependencyService.RegisterSingleton<IStorageHandler>(new StorageHandler(preferencesPath));
            DependencyService.RegisterSingleton<IProgressDialogHandler>(this);
            DependencyService.RegisterSingleton<IAlertHandler>(this);
            DependencyService.RegisterSingleton<IAppStateHandler>(this);
            // Xamarin.Forms on Android shows each alert as a native dialog; here it is held as one
            // line of text until an ok or cancel action answers it.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                var buttons = string.Join("/", new[] { args.Accept, args.Cancel }.Where(b => b != null));
                alert = new Alert($"! {args.Title}: {args.Message} [{buttons}]", args.SetResult);
            });
        }

        public string Start()
        {
            new App();
            return Settle();
        }

        public string Do(string action)
        {
            var words = action.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1] : "";

            try
            {
                switch (words[0])
                {
                    case "type":
                        var nameAndText = argument.Split(' ', 2);
                        entries[nameAndText[0]].Text = nameAndText.Length > 1 ? nameAndText[1] : "";
                        break;
                    case "tap":
                        taps[argument]();
                        break;
                    case "toggle":
                        switches[int.Parse(argument) - 1].IsToggled ^= true;
                        break;
                    case "slide":
                        slider.Value = double.Parse(argument);
                        break;
                    case "menu":
                        mainPage.IsPresented = true;
                        break;
                    case "back":
                        // As on Android, a back press that no page handles closes the app; here
                        // that only sets IsClosed and prints a line.
                        if (!Application.Current.MainPage.SendBackButtonPressed())
                        {
                            CloseApp();
                        }
                        break;
                    case "scan":
                        ((ZXingScannerPage)top).Read(argument);
                        break;
                    case "ok":
                    case "cancel":
                        var answered = alert;
                        alert = null;
                        answered.Answer(words[0] == "ok");
                        break;
                    default:
                        return $"? unknown action: {action}";
                }
            }
            catch (Exception ex) when (ex is KeyNotFoundException || ex is NullReferenceException || ex is InvalidCastException || ex is FormatException || ex is ArgumentOutOfRangeException)
            {
                return $"? cannot {action} here{Environment.NewLine}{Screen()}";
            }

            return Settle();
        }

        /// <summary>
        /// Waits until no progress dialog is open and the screen has not changed for 500 ms.
        /// </summary>
        string Settle()
        {
            string last = null;
            var stable = 0;

            for (var i = 0; i < 200 && stable < 10 && !IsClosed; i++)
            {
                Thread.Sleep(50);
                string now = null;

                try
                {
                    now = progress == null ? Screen() : null;
                }
                catch (InvalidOperationException)
                {
                }

                stable = now != null && now == last ? stable + 1 : 0;
                last = now;
            }

            return last ?? Screen();
        }

        string Screen()
        {
            taps.Clear();
            entries.Clear();
            switches.Clear();
            slider = null;
            top = Shown(Application.Current.MainPage);

            var lines = new List<string> { $"== {top.Title} ==" };
            Render(top, lines);

            if (alert != null)
            {
                lines.Add(alert.Text);
            }

            return string.Join(Environment.NewLine, lines);
        }

        Page Shown(Page page)
        {
            ((IVisualElementController)page).IsPlatformEnabled = true;

            if (page is NavigationPage navigationPage)
            {
                return Shown(navigationPage.CurrentPage);
            }

            if (page is MasterDetailPage masterDetailPage)
            {
                mainPage = masterDetailPage;
                return Shown(masterDetailPage.IsPresented ? masterDetailPage.Master : masterDetailPage.Detail);
            }

            return page;
        }

        void Render(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            switch (element)
            {
                case Label label:
                    var text = label.TextType == TextType.Html
                        ? Regex.Replace(label.Text ?? "", "<a href=\"(.*?)\">(.*?)</a>", "$2 ($1)")
                        : label.Text;
                    lines.Add(text);
                    var tap = label.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null && text != null)
                    {
                        taps.TryAdd(text, () => tap.SendTapped(label));
                    }
                    break;
                case Entry entry:
                    entries[entry.StyleId] = entry;
                    entry.FocusChangeRequested -= OnFocusChangeRequested;
                    entry.FocusChangeRequested += OnFocusChangeRequested;
                    var shown = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    lines.Add($"[{entry.StyleId}: {shown}]{(entry.IsFocused ? " <focused>" : "")}");
                    break;
                case Button button:
                    lines.Add($"({button.Text}){(button.IsEnabled ? "" : " disabled")}");
                    taps.TryAdd(button.Text, () => ((IButtonController)button).SendClicked());
                    break;
                case Switch toggle:
                    switches.Add(toggle);
                    lines.Add($"{switches.Count}[{(toggle.IsToggled ? "on" : "off")}]");
                    break;
                case Slider found:
                    slider = found;
                    lines.Add($"<{found.Value} of {found.Maximum}>");
                    break;
                case StackLayout row when row.Orientation == StackOrientation.Horizontal:
                    var rowLines = new List<string>();
                    foreach (var child in row.Children)
                    {
                        Render(child, rowLines);
                    }
                    lines.Add(string.Join(" ", rowLines));
                    break;
                case ListView list:
                    RenderList(list, lines);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                    {
                        Render(child, lines);
                    }
                    break;
            }
        }

        void RenderList(ListView list, List<string> lines)
        {
            if (list.Header is View header)
            {
                var headerLines = new List<string>();
                Render(header, headerLines);
                lines.Add(string.Join(" | ", headerLines));
            }

            foreach (var item in (IEnumerable)list.ItemsSource ?? new object[0])
            {
                var cell = (Cell)list.ItemTemplate.CreateContent();
                cell.BindingContext = item;
                var cellLines = new List<string>();

                if (cell is TextCell textCell)
                {
                    cellLines.Add(textCell.Text);
                }
                else if (cell is ViewCell viewCell)
                {
                    Render(viewCell.View, cellLines);
                }

                var row = string.Join(" | ", cellLines);
                lines.Add($"- {row}");
                taps.TryAdd(row, () => list.SelectedItem = item);
            }
        }

        /// <summary>
        /// An Entry renderer would move native focus and report back; here only the requesting
        /// entry gets IsFocused, every other listed entry loses it, and the request always
        /// succeeds.
        /// </summary>
        void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            foreach (var entry in entries.Values)
            {
                entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus && entry == sender);
            }

            e.Result = true;
        }

        public void ShowProgressDialog(string title)
        {
            progress = title;
            Console.WriteLine($"~ {title}");
        }

        public void HideProgressDialog()
        {
            progress = null;
        }

        public void ShowAboutDialog()
        {
            alert = new Alert($"! {Constants.MAIN_TITLE}: version {typeof(App).Assembly.GetName().Version} [OK]", answer => { });
        }

        public void CloseApp()
        {
            IsClosed = true;
            Console.WriteLine("* app closed");
        }

        public void PlayNotificationSound()
        {
            Console.WriteLine("* beep");
        }

        class Alert
        {
            public Alert(string text, Action<bool> answer)
            {
                Text = text;
                Answer = answer;
            }

            public string Text { get; }

            public Action<bool> Answer { get; }
        }
    }
}
