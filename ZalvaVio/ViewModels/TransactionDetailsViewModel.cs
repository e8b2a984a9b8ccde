/*
 * Shows one ticket transaction from TransactionHandler.GetTicket as header/value text pairs, lets
 * the user choose how many tickets to accept, sends that choice, and then scans the next code.
 * ScanNewCode pushes a ZXing scanner page, and the first result is looked up with the stored
 * TOKEN. A new details page, with a new instance of this view model, then replaces the MainPage's
 * Detail content. AcceptTicketCommand posts the transaction id and selected count, refreshes every
 * field from the response, raises BindingContextChanged and scans again. Several setters also
 * raise notices for the computed properties that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ZalvaVio.DependencyInterfaces;
using ZalvaVio.Views;
using LogicCollection;
using ZXing;
using Models.Models;
using Models.Utils;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Plugin.Vibrate;

namespace ZalvaVio.ViewModels
{
    public class TransactionDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised after AcceptTicketCommand has replaced the fields from the server response, so a
        /// subscriber learns the displayed data changed.
        /// </summary>
        public event EventHandler BindingContextChanged;

        TransactionResponse transactionResponse;

        List<MyTuple> transactionDetails;

        public List<MyTuple> TransactionDetails
        {
            get { return transactionDetails; }
            set
            {
                if (object.Equals(transactionDetails, value))
                {
                    return;
                }

                transactionDetails = value;
                OnPropertyChanged(nameof(TransactionDetails));
            }
        }

        /// <summary>
        /// Replaced only when a response carries at least one history entry; its setter also
        /// refreshes IsHistoryFrameVisible.
        /// </summary>
        List<HistoryItem> historyItems;

        public List<HistoryItem> HistoryItems
        {
            get { return historyItems; }
            set
            {
                if (object.Equals(historyItems, value))
                {
                    return;
                }

                historyItems = value;
                OnPropertyChanged(nameof(IsHistoryFrameVisible));
                OnPropertyChanged(nameof(HistoryItems));
            }
        }

        /// <summary>
        /// Set to the same amount-and-currency text as TotalValue.
        /// </summary>
        string ticketTotalAmout;

        public string TicketTotalAmout
        {
            get { return ticketTotalAmout; }
            set
            {
                if (string.Equals(ticketTotalAmout, value, StringComparison.Ordinal))
                {
                    return;
                }

                ticketTotalAmout = value;
                OnPropertyChanged(nameof(TicketTotalAmout));
            }
        }

        /// <summary>
        /// Ticket count from the response. Changing it refreshes IsContainerOfAcceptTicketVisible,
        /// which is true only above zero.
        /// </summary>
        public double Quantity
        {
            get { return quantity; }
            set
            {
                if (quantity == value)
                {
                    return;
                }

                quantity = value;
                OnPropertyChanged(nameof(IsContainerOfAcceptTicketVisible));
                OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// Each Header property holds a fixed caption and each Value property holds the matching
        /// response text; both are set in SetupTransactionResponseFields.
        /// </summary>
        string transactionIdHeader;

        public string TransactionIdHeader
        {
            get { return transactionIdHeader; }
            set
            {
                if (string.Equals(transactionIdHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                transactionIdHeader = value;
                OnPropertyChanged(nameof(TransactionIdHeader));
            }
        }

        string transactionIdValue;

        public string TransactionIdValue
        {
            get { return transactionIdValue; }
            set
            {
                if (string.Equals(transactionIdValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                transactionIdValue = value;
                OnPropertyChanged(nameof(TransactionIdValue));
            }
        }

        string fullNameHeader;

        public string FullNameHeader
        {
            get { return fullNameHeader; }
            set
            {
                if (string.Equals(fullNameHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                fullNameHeader = value;
                OnPropertyChanged(nameof(FullNameHeader));
            }
        }

        string fullNameValue;

        public string FullNameValue
        {
            get { return fullNameValue; }
            set
            {
                if (string.Equals(fullNameValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                fullNameValue = value;
                OnPropertyChanged(nameof(FullNameValue));
            }
        }

        string eventNameHeader;

        public string EventNameHeader
        {
            get { return eventNameHeader; }
            set
            {
                if (string.Equals(eventNameHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                eventNameHeader = value;
                OnPropertyChanged(nameof(EventNameHeader));
            }
        }

        string eventNameValue;

        public string EventNameValue
        {
            get { return eventNameValue; }
            set
            {
                if (string.Equals(eventNameValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                eventNameValue = value;
                OnPropertyChanged(nameof(EventNameValue));
            }
        }

        string cityHeader;

        public string CityHeader
        {
            get { return cityHeader; }
            set
            {
                if (string.Equals(cityHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                cityHeader = value;
                OnPropertyChanged(nameof(CityHeader));
            }
        }

        string cityValue;

        public string CityValue
        {
            get { return cityValue; }
            set
            {
                if (string.Equals(cityValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                cityValue = value;
                OnPropertyChanged(nameof(CityValue));
            }
        }

        string eventDateHeader;

        public string EventDateHeader
        {
            get { return eventDateHeader; }
            set
            {
                if (string.Equals(eventDateHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                eventDateHeader = value;
                OnPropertyChanged(nameof(EventDateHeader));
            }
        }

        string eventDateValue;

        public string EventDateValue
        {
            get { return eventDateValue; }
            set
            {
                if (string.Equals(eventDateValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                eventDateValue = value;
                OnPropertyChanged(nameof(EventDateValue));
            }
        }

        string noOfTicketsHeader;

        public string NoOfTicketsHeader
        {
            get { return noOfTicketsHeader; }
            set
            {
                if (string.Equals(noOfTicketsHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                noOfTicketsHeader = value;
                OnPropertyChanged(nameof(NoOfTicketsHeader));
            }
        }

        /// <summary>
        /// Available-ticket count as text. It forms the denominator of SelectedTickets, so its
        /// setter notifies that property too.
        /// </summary>
        string noOfTicketsValue;

        public string NoOfTicketsValue
        {
            get { return noOfTicketsValue; }
            set
            {
                if (string.Equals(noOfTicketsValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                noOfTicketsValue = value;
                OnPropertyChanged(nameof(SelectedTickets));
                OnPropertyChanged(nameof(NoOfTicketsValue));
            }
        }

        /// <summary>
        /// Builds a new Command on each get. It runs the same ScanNewCode that AcceptTicketCommand
        /// calls after a successful send.
        /// </summary>
        public ICommand ScanNewCodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ScanNewCode();
                });
            }
        }

        async Task ScanNewCode()
        {
            // Reset before each scan so that the handler below acts on the first result of this
            // scan and ignores any later ones.
            isScannedResultHandled = false;

            ZXingScannerPage scanPage = new ZXingScannerPage();
            scanPage.Title = "Scan new ticket code";

            scanPage.OnScanResult += (result) =>
            {
                // Turns scanning off for every result, including results the guard ignores.
                scanPage.IsScanning = false;

                if (!isScannedResultHandled)
                {
                    isScannedResultHandled = true;

                    // Settings are read on each handled result rather than cached.
                    if (GetSettings(Constants.BEEP))
                    {
                        DependencyService.Get<IAppStateHandler>().PlayNotificationSound();
                    }

                    // Vibration needs the setting, plugin support and a device that can vibrate;
                    // when all hold, it lasts 2 seconds.
                    if (GetSettings(Constants.VIBRATE) && CrossVibrate.IsSupported)
                    {
                        var vibrator = CrossVibrate.Current;

                        if (vibrator.CanVibrate)
                        {
                            vibrator.Vibration(TimeSpan.FromSeconds(2));
                        }
                    }

                    // Navigation and alerts are marshalled onto the UI thread, because the scan
                    // callback is not assumed to run there.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The scanner page is popped first, so the alerts and page changes below
                        // act on the page beneath it.
                        await Application.Current.MainPage.Navigation.PopAsync();

                        // Empty or whitespace text gives a warning instead of a lookup.
                        if (!string.IsNullOrWhiteSpace(result.Text))
                        {
                            DependencyService.Get<IProgressDialogHandler>().ShowProgressDialog("Getting ticket..");
                            var token = DependencyService.Get<IStorageHandler>().GetString(Constants.TOKEN);

                            // The raw scanned text is sent with the token that LoginCommand
                            // stored.
                            var getTicketResult = await TransactionHandler.GetTicket(result.Text, token);
                            DependencyService.Get<IProgressDialogHandler>().HideProgressDialog();

                            if (getTicketResult.IsSuccess)
                            {
                                // A successful lookup with quantity 0 shows an alert and opens no
                                // details page.
                                if (getTicketResult.CurrentObject.quantity == 0)
                                {
                                    await Application.Current.MainPage.DisplayAlert("", "No tickets available", "Ok");
                                    return;
                                }

                                var transactionDetailsPage = new TransactionDetailsPage();
                                transactionDetailsPage.Title = "Transaction details";
                                // Each scanned ticket gets its own view model, built from the
                                // lookup response.
                                transactionDetailsPage.BindingContext = new TransactionDetailsViewModel(getTicketResult.CurrentObject);

                                try
                                {
                                    // Assumes the app's main page is a NavigationPage whose root
                                    // is MainPage; a failed cast lands in the catch and is shown
                                    // as an alert.
                                    var navigationPage = (NavigationPage)Application.Current.MainPage;
                                    var currentRootPage = (MainPage)navigationPage.RootPage;

                                    // On Android, the details page is inserted under the Detail
                                    // stack's first page and the stack is popped to root, making
                                    // it the new root. Other platforms replace Detail with a fresh
                                    // NavigationPage.
                                    if (Device.RuntimePlatform == Device.Android)
                                    {
                                        await Task.Delay(200);
                                        currentRootPage.Detail.Navigation.InsertPageBefore(transactionDetailsPage,
                                            currentRootPage.Detail.Navigation.NavigationStack[0]);

                                        await currentRootPage.Detail.Navigation.PopToRootAsync();
                                    }
                                    else
                                    {
                                        currentRootPage.Detail = new NavigationPage(transactionDetailsPage);
                                    }

                                    currentRootPage.Master.Title = "Menu";
                                }
                                catch (Exception ex)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
                                }
                            }
                            else
                            {
                                // Any failed lookup is reported with this fixed text; the result's
                                // ErrorMessage is not shown here.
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

            await Application.Current.MainPage.Navigation.PushAsync(scanPage);
        }

        /// <summary>
        /// Stores the count as text in the current culture, so 3.0 becomes "3". The setter then
        /// refreshes SelectedTickets and AcceptTicketCommand.
        /// </summary>
        internal void UpdateSelectedTicketLabel(double value)
        {
            SelectedTicketsValue = $"{value}";
        }

        public string TotalHeader
        {
            get { return totalHeader; }
            set
            {
                if (string.Equals(totalHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                totalHeader = value;
                OnPropertyChanged(nameof(TotalHeader));
            }
        }

        string totalValue;

        public string TotalValue
        {
            get { return totalValue; }
            set
            {
                if (string.Equals(totalValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                totalValue = value;
                OnPropertyChanged(nameof(TotalValue));
            }
        }

        /// <summary>
        /// Computed from two strings: with SelectedTicketsValue "2" and NoOfTicketsValue "5" it
        /// reads "Selected tickets: 2/5".
        /// </summary>
        public string SelectedTickets
        {
            get { return $"Selected tickets: {SelectedTicketsValue}/{NoOfTicketsValue}"; }
        }

        public string SelectedTicketsValue
        {
            get { return selectedTicketsValue; }
            set
            {
                if (string.Equals(selectedTicketsValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Notifying AcceptTicketCommand makes the view fetch a new Command, whose
                // can-execute check parses this new value.
                selectedTicketsValue = value;
                
                OnPropertyChanged(nameof(SelectedTickets));
                OnPropertyChanged(nameof(AcceptTicketCommand));
                OnPropertyChanged(nameof(SelectedTicketsValue));
            }
        }

        public bool IsContainerOfAcceptTicketVisible
        {
            get { return Quantity > 0; }
        }

        /// <summary>
        /// False when HistoryItems is null or empty, which hides the history frame for a ticket
        /// with no history.
        /// </summary>
        public bool IsHistoryFrameVisible
        {
            get { return HistoryItems != null && HistoryItems.Count > 0; }
        }


        public ICommand AcceptTicketCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Sends the transaction id, the selected count as text and the stored token;
                    // the dialog is hidden before the result is read.
                    DependencyService.Get<IProgressDialogHandler>().ShowProgressDialog("Sending..");

                    var result = await TransactionHandler.SendTicket(TransactionIdValue, SelectedTicketsValue, DependencyService.Get<IStorageHandler>().GetString(Constants.TOKEN));
                    DependencyService.Get<IProgressDialogHandler>().HideProgressDialog();                

                    if (result.IsSuccess)
                    {
                        // A success with no returned object does nothing: no refresh, no alert and
                        // no new scan.
                        if (result.CurrentObject != null)
                        {
                            // Refreshes every display field from the response, which resets
                            // SelectedTicketsValue to "0" and so disables the accept command
                            // again.
                            SetupTransactionResponseFields(result.CurrentObject);
                            BindingContextChanged(this, null);
                            // Starts the next scan directly, so accepting tickets and scanning
                            // form a loop.
                            await ScanNewCode();                          
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Error",
                            string.IsNullOrWhiteSpace(result.ErrorMessage) ? "Error on sending request" : result.ErrorMessage, "OK");
                    }
                },
                    () =>
                {
                    // Parses with the current culture, the same culture used when the value was
                    // formatted. "0" gives false, so nothing can be sent until a count above zero
                    // is chosen.
                    if (double.Parse(SelectedTicketsValue) > 0)
                        return true;
                    else
                        return false;
                });
            }
        }

        /// <summary>
        /// Keeps the response and fills the display fields from it.
        /// </summary>
        public TransactionDetailsViewModel(TransactionResponse transactionResponse)
        {
            this.transactionResponse = transactionResponse;
            SetupTransactionResponseFields(transactionResponse);
        }

        /// <summary>
        /// Sets fixed header captions and value texts from the response; for example, amount 25 and
        /// currency EUR give TotalValue "25 EUR". SelectedTicketsValue is set before
        /// NoOfTicketsValue, and each raises SelectedTickets, so the label ends up showing both new
        /// values.
        /// </summary>
        void SetupTransactionResponseFields(TransactionResponse transactionResponse)
        {
            Quantity = transactionResponse.quantity;
            TransactionIdHeader = "Transaction ID:";
            TransactionIdValue = transactionResponse.uniqid;
            FullNameHeader = "Full Name:";
            FullNameValue = transactionResponse.user.fullName;
            EventNameHeader = "Event Name:";
            EventNameValue = transactionResponse.EventObject.name;
            CityHeader = "City:";
            CityValue = transactionResponse.EventObject.city;
            EventDateHeader = "Event Date:";
            EventDateValue = transactionResponse.EventObject.eventTime.date;
            NoOfTicketsHeader = "No. of tickets available:";
            SelectedTicketsValue = "0";
            NoOfTicketsValue = $"{transactionResponse.quantity}";
            TotalHeader = "Total:";
            TotalValue = $"{transactionResponse.amount} {transactionResponse.currency}";

            TicketTotalAmout = $"{transactionResponse.amount} {transactionResponse.currency}";

            // When the response has no histories, HistoryItems keeps whatever list it held before.
            if (transactionResponse.histories != null && transactionResponse.histories.Count > 0)
            {
                HistoryItems = transactionResponse.histories;
            }
        }

        private string totalHeader;
        /// <summary>
        /// Per-instance guard, reset by ScanNewCode and set by the first handled result.
        /// </summary>
        private bool isScannedResultHandled;
        /// <summary>
        /// Backing field for Quantity, taken from the response's quantity.
        /// </summary>
        private double quantity;
        /// <summary>
        /// Backing text for SelectedTicketsValue. In this class it is set to "0" on every refresh
        /// and otherwise through UpdateSelectedTicketLabel.
        /// </summary>
        private string selectedTicketsValue;

        
    }
}
