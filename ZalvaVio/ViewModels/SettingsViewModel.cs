/*
 * Backs the settings screen: two on/off toggles for beep and vibration, loaded from stored
 * settings, plus their caption texts. TransactionDetailsViewModel reads the same BEEP and VIBRATE
 * keys each time a code is scanned.
 */
using System;
using Xamarin.Forms;

namespace ZalvaVio.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Beep and Vibrates hold caption texts that are set in the constructor.
        /// </summary>
        string beep;

        public string Beep
        {
            get { return beep; }
            set
            {
                if (string.Equals(beep, value, StringComparison.Ordinal))
                {
                    return;
                }

                beep = value;
                OnPropertyChanged(nameof(Beep));
            }
        }

        string vibrates;

        public string Vibrates
        {
            get { return vibrates; }
            set
            {
                if (string.Equals(vibrates, value, StringComparison.Ordinal))
                {
                    return;
                }

                vibrates = value;
                OnPropertyChanged(nameof(Vibrates));
            }
        }

        /// <summary>
        /// The toggle setters store the flag and raise PropertyChanged only when the value actually
        /// changes, so setting the same value again raises nothing.
        /// </summary>
        bool isVibratesEnabled;

        public bool IsVibratesEnabled
        {
            get { return isVibratesEnabled; }
            set
            {
                if (isVibratesEnabled == value)
                {
                    return;
                }

                isVibratesEnabled = value;
                OnPropertyChanged(nameof(IsVibratesEnabled));
            }
        }

        bool isBeepEnabled;

        public bool IsBeepEnabled

        {
            get { return isBeepEnabled; }
            set
            {
                if (isBeepEnabled == value)
                {
                    return;
                }

                isBeepEnabled = value;
                OnPropertyChanged(nameof(IsBeepEnabled));
            }
        }

        public SettingsViewModel()
        {
            // Read through the base class's GetSettings with the shared constant keys, so this
            // screen and the scanner use the same key for each toggle.
            IsBeepEnabled = GetSettings(Models.Utils.Constants.BEEP);
            IsVibratesEnabled = GetSettings(Models.Utils.Constants.VIBRATE);

            Beep = "Beep sound";
            Vibrates = "Vibrates";
        }
    }
}
