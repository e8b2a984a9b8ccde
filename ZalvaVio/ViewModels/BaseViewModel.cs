/*
 * Base for view models: it raises PropertyChanged for bound pages, and reads or writes stored
 * settings through whatever IStorageHandler is registered with DependencyService. That handler is
 * looked up anew on each call.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using ZalvaVio.DependencyInterfaces;

namespace ZalvaVio.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string title;

        public string Title
        {
            get { return title; }
            set
            {
                // Ordinal comparison skips the event when the title is unchanged, so bindings are
                // not refreshed for nothing; two nulls also count as equal here.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool GetSettings(string key)
        {
            return DependencyService.Get<IStorageHandler>().GetStorage(key);
        }

        /// <summary>
        /// Public, unlike the getters, because SettingsPage code-behind calls it directly on its
        /// view model.
        /// </summary>
        public void SetSettings(string key, bool state)
        {
            DependencyService.Get<IStorageHandler>().SetStorage(key, state);
        }

        protected string GetStringSettings(string key)
        {
            return DependencyService.Get<IStorageHandler>().GetString(key);
        }
    }
}
