/*
 * Drives ticket scanning. The command pushes a ZXing scanner page, and the first result of that
 * scan optionally beeps and vibrates, pops the scanner, and fetches the ticket using the scanned
 * text and the stored token. A found ticket opens a transaction details page as the new root of
 * the detail navigation. A shared flag, reset each time the command runs, keeps repeated scan
 * callbacks from handling one session twice. All UI work after a scan is queued with
 * BeginInvokeOnMainThread.
 */
using Plugin.Vibrate;
using Models.Models;
using ZalvaVio.DependencyInterfaces;
using Models.Utils;
using Models.Enums;
using ZXing.Net.Mobile.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZalvaVio.Views;
using Xamarin.Forms;
using Result = ZXing.Result;

namespace ZalvaVio.ViewModels
{
    public class TransactionViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by the first handled result of a scan session so later callbacks for that session
        /// are ignored; reset when the command starts a new scan.
        /// </summary>
        private bool isScannedResultHandled = false;

        /// <summary>
        /// Each get builds a new Command, and each run creates a new scanner page with its own
        /// result handler.
        /// </summary>
        public ICommand ScanCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Reset before pushing the scanner so that this session's first result is
                    // processed.
                    isScannedResultHandled = false;

                    ZXingScannerPage scanPage = new ZXingScannerPage
                    {
                        Title = "Scan ticket code"
                    };

                    scanPage.OnScanResult += (result) =>
                    {
                        // Scanning stops at once, and the flag below guards against any callbacks
                        // that still arrive.
                        scanPage.IsScanning = false;

                        if (!isScannedResultHandled)
                        {
                            isScannedResultHandled = true;

                            // Beep and vibration are separate settings, each checked through
                            // GetSettings with its own constant key.
                            if (GetSettings(Constants.BEEP))
                            {
                                DependencyService.Get<IAppStateHandler>().PlayNotificationSound();
                            }

                            if (GetSettings(Constants.VIBRATE))
                            {
                                // Vibration is tried only where the plugin reports support and the
                                // device can vibrate, and it lasts two seconds.
                                if (CrossVibrate.IsSupported)
                                {
                                    var vibrator = CrossVibrate.Current;

                                    if (vibrator.CanVibrate)
                                    {
                                        vibrator.Vibration(TimeSpan.FromSeconds(2));
                                    }
                                }
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The scanner page is popped first, so the alerts and the details
                                // page appear over the page underneath it.
                                await Application.Current.MainPage.Navigation.PopAsync();

                                // Empty or whitespace text skips the lookup and shows a warning
                                // instead.
                                if (!string.IsNullOrWhiteSpace(result.Text))
                                {
                                    DependencyService.Get<IProgressDialogHandler>().ShowProgressDialog("Getting ticket..");
                                    string token = DependencyService.Get<IStorageHandler>().GetString(Constants.TOKEN);

                                    ObjectOperationResult<TransactionResponse> ticketResult = await LogicCollection.TransactionHandler.GetTicket(result.Text, token);

                                    // The dialog is hidden before the result is checked, so it
                                    // closes on both the success path and the failure path.
                                    DependencyService.Get<IProgressDialogHandler>().HideProgressDialog();

                                    if (ticketResult.IsSuccess)
                                    {
                                        // A successful lookup with quantity zero only shows an
                                        // alert and returns, and no details page is built.
                                        if (ticketResult.CurrentObject.quantity == 0)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("", "No tickets available", "Ok");
                                            return;
                                        }

                                        TransactionDetailsPage transactionDetailsPage = new TransactionDetailsPage
                                        {
                                            Title = "Transaction details",
                                            BindingContext = new TransactionDetailsViewModel(ticketResult.CurrentObject)
                                        };

                                        try
                                        {
                                            // The casts assume the main page is a NavigationPage
                                            // whose root is a MainPage; any exception here,
                                            // including a failed cast, is shown as an error alert.
                                            NavigationPage navigationPage = (NavigationPage)Application.Current.MainPage;
                                            MainPage mainPage = (MainPage)navigationPage.RootPage;

                                            if (Device.RuntimePlatform == Device.Android)
                                            {
                                                // On Android, after a 200 ms delay, the details page
                                                // is inserted under the first page and the stack is
                                                // popped to root, so details becomes the only page.
                                                // For example, [Home, X] becomes [Details, Home, X]
                                                // and then [Details].
                                                await Task.Delay(200);
                                                mainPage.Detail.Navigation.InsertPageBefore(transactionDetailsPage, mainPage.Detail.Navigation.NavigationStack[0]);
                                                await mainPage.Detail.Navigation.PopToRootAsync();
                                            }
                                            else
                                            {
                                                // Other platforms replace the detail with a new
                                                // NavigationPage rooted at the details page.
                                                mainPage.Detail = new NavigationPage(transactionDetailsPage);
                                            }

                                            mainPage.Master.Title = "Menu";
                                        }
                                        catch (Exception ex)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
                                        }
                                    }
                                    else
                                    {
                                        // Any lookup that is not a success is reported as a wrong
                                        // QR code.
                                        await Application.Current.MainPage.DisplayAlert("Error", "Wrong QR code", "OK");
                                    }
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert("Warning", "Scanned result is empty", "OK");
                                }
                            });
                        }
                    };

                    // The scanner is pushed onto the main page's navigation stack, and the pop in
                    // the result handler removes it again.
                    await Application.Current.MainPage.Navigation.PushAsync(scanPage);
                });
            }
        }

        public TransactionViewModel()
        {
          
            Title = "Transaction";


        }
    }
}
