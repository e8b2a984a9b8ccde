/*
 * Builds the sign-in screen with no navigation bar or back button, binds a new LoginViewModel and
 * picks a background image per platform. Tapping the password-reset label opens a web page in the
 * browser, and tapping the email or password label focuses its entry. Toggling the remember-me
 * switch saves its state through the view model.
 */
using Models.Utils;

using System;

using ZalvaVio.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaVio.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage {

        public LoginPage() {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new LoginViewModel();

            // Android loads the WebP file, and every other platform loads the PNG.
            if (Device.RuntimePlatform == Device.Android) {
                login_BackgroundImage.Source = "main_background.webp";
            }
            else {
                login_BackgroundImage.Source = "main_backgroundpng.png";
            }

            PasswordResetLabel.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    Device.OpenUri(new Uri("https://app.eventsportal.example/forgotten-password"));
                })
            });

            EmailLabel.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    EmailEntry.Focus();
                })
            });

            PasswordLabel.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    PasswordEntry.Focus();
                })
            });
        }

        /// <summary>
        /// The cast relies on BindingContext still holding the LoginViewModel set in the
        /// constructor. e.Value is the switch's new on/off state, stored under the REMEMBERME key.
        /// </summary>
        public void OnChangeRememberMeSwitch(object sender, ToggledEventArgs e) {
            (this.BindingContext as LoginViewModel).SetSettings(Constants.REMEMBERME, e.Value);
        }
    }
}
