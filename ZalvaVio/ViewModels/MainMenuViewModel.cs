/*
 * Builds the side-menu list and shows the stored user name. Each entry pairs a target page type
 * with an Id and a title. The user name comes from the USERNAME setting that LoginCommand writes
 * after a successful login.
 */
using System;
using System.Collections.ObjectModel;
using Models.Enums;
using Models.Models;
using ZalvaVio.DependencyInterfaces;
using Xamarin.Forms;
using ZalvaVio;
using Models.Utils;
using LogicCollection;
using ZalvaVio.Views;

namespace ZalvaVio.ViewModels
{
    public class MainMenuViewModel: BaseViewModel
    {
        ObservableCollection<MainPageMenuItem> _menuItems;
        public ObservableCollection<MainPageMenuItem> MenuItems
        {
            get
            {
                return _menuItems;
            }
            set
            {
                if (object.Equals(_menuItems, value))
                {
                    return;
                }

                _menuItems = value;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        string userName;

        public string UserName
        {
            get { return userName; }
            set
            {
                if (string.Equals(userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public MainMenuViewModel()
        {
            // The first three Ids are the literals 0 to 2, and the rest come from the
            // MainpageMenuItem enum. The two MainPageDetail entries share a page type, so only
            // their Id tells them apart.
            MenuItems = new ObservableCollection<MainPageMenuItem>(new[]
            {
                new MainPageMenuItem(typeof(TransactionPage)) { Id = 0, Title = "Get transaction" },
                new MainPageMenuItem(typeof(SettingsPage)) { Id = 1, Title = "Settings" },
                new MainPageMenuItem(typeof(LicensePage)) { Id = 2, Title = "Licenses" },
                new MainPageMenuItem(typeof(MainPageDetail)) { Id = (int)MainpageMenuItem.Community, Title = "Go to website" },
                new MainPageMenuItem(typeof(MainPageDetail)) { Id = (int)MainpageMenuItem.AppInfo, Title = "About" },
                new MainPageMenuItem(typeof(LoginPage)) { Id = (int)MainpageMenuItem.LogOut, Title = "Logout" },
            });

            // Read once at construction, so a later change to the stored name is not picked up by
            // this instance.
            UserName = GetStringSettings(Constants.USERNAME);
        }
    }
}
