/*
 * Key and value string pair with a change notice for each half, used for the rows in
 * TransactionDetailsViewModel.TransactionDetails.
 */
using System;

namespace ZalvaVio.ViewModels
{
    public class MyTuple: BaseViewModel
    {
        string key;
        public string Key
        {
            get { return key; }
            set
            {
                if (string.Equals(key, value, StringComparison.Ordinal))
                {
                    return;
                }

                key = value;
                OnPropertyChanged(nameof(Key));
            }
        }

        string value;

        public string Value
        {
            get { return value; }
            set
            {
                // The field is named value, like the setter's implicit parameter, so this.value is
                // needed to reach the field.
                if (string.Equals(this.value, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public MyTuple(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
