/*
 * Backs the login screen: caption texts, two entry fields prefilled from device storage, a
 * remember-me flag, and a login command. The constructor reads the stored credentials and the
 * remember-me setting. LoginCommand sends the entries to LoginHandler.Login. On success it stores
 * or blanks the credentials, stores the token and user name, and makes a new MainPage the
 * navigation root. The stored TOKEN and USERNAME values are what the menu and transaction view
 * models read later.
 */
using System;
using System.Windows.Input;
using ZalvaVio.DependencyInterfaces;
using Models.Utils;
using Xamarin.Forms;
using ZalvaVio;
using LogicCollection;
using Models.Models;
using Constants = Models.Utils.Constants;
using ZalvaVio.Views;

namespace ZalvaVio.ViewModels
{
    public class LoginViewModel: BaseViewModel
    {
        /// <summary>
        /// Decides whether LoginCommand keeps or blanks the stored credentials after a successful
        /// login.
        /// </summary>
        bool isRememberMeEnabled;

        public bool IsRememberMeEnabled

        {
            get { return isRememberMeEnabled; }
            set
            {
                if (isRememberMeEnabled == value)
                {
                    return;
                }

                isRememberMeEnabled = value;
                OnPropertyChanged(nameof(IsRememberMeEnabled));
            }
        }

        /// <summary>
        /// Email, Password, RememberMe, Login and ResetPassword hold caption texts set once in the
        /// constructor, not user input.
        /// </summary>
        string email;

        public string Email
        {
            get { return email; }
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal))
                {
                    return;
                }

                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        string password;

        public string Password
        {
            get { return password; }
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                {
                    return;
                }

                password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        string rememberMe;

        public string RememberMe
        {
            get { return rememberMe; }
            set
            {
                if (string.Equals(rememberMe, value, StringComparison.Ordinal))
                {
                    return;
                }

                rememberMe = value;
                OnPropertyChanged(nameof(RememberMe));
            }
        }

        string login;

        public string Login
        {
            get { return login; }
            set
            {
                if (string.Equals(login, value, StringComparison.Ordinal))
                {
                    return;
                }

                login = value;
                OnPropertyChanged(nameof(Login));
            }
        }

        /// <summary>
        /// User-typed email. Its setter also raises a notice for LoginCommand, so the view re-reads
        /// it and gets a new Command whose can-execute check sees the new text.
        /// </summary>
        string emailEntry;

        public string EmailEntry
        {
            get { return emailEntry; }
            set
            {
                if (string.Equals(emailEntry, value, StringComparison.Ordinal))
                {
                    return;
                }

                emailEntry = value;
                OnPropertyChanged(nameof(LoginCommand));
                OnPropertyChanged(nameof(EmailEntry));
            }
        }

        /// <summary>
        /// Works like EmailEntry: each change refreshes LoginCommand, so the button's enabled state
        /// follows both fields.
        /// </summary>
        string passwordEntry;

        public string PasswordEntry
        {
            get { return passwordEntry; }
            set
            {
                if (string.Equals(passwordEntry, value, StringComparison.Ordinal))
                {
                    return;
                }

                passwordEntry = value;
                OnPropertyChanged(nameof(LoginCommand));
                OnPropertyChanged(nameof(PasswordEntry));
            }
        }

        string resetPassword;

        public string ResetPassword
        {
            get { return resetPassword; }
            set
            {
                if (string.Equals(resetPassword, value, StringComparison.Ordinal))
                {
                    return;
                }

                resetPassword = value;
                OnPropertyChanged(nameof(ResetPassword));
            }
        }

        /// <summary>
        /// Each get builds a fresh Command, which is why the entry setters notify LoginCommand to
        /// refresh the enabled state.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The dialog is hidden right after the await and before the result is checked,
                    // so both the success and failure paths run without it.
                    DependencyService.Get<IProgressDialogHandler>().ShowProgressDialog("Logging in..");

                    var result = await LoginHandler.Login(EmailEntry, PasswordEntry);
                    DependencyService.Get<IProgressDialogHandler>().HideProgressDialog();

                    // Both the call result and the server's Status flag must be true; otherwise
                    // the error branch runs.
                    if (result.IsSuccess && result.CurrentObject.Status)
                    {
                        if (IsRememberMeEnabled)
                        {
                            DependencyService.Get<IStorageHandler>().SetString(Constants.USER, EmailEntry);
                            DependencyService.Get<IStorageHandler>().SetString(Constants.PASSWORD, PasswordEntry);
                        }
                        else
                        {
                            // Without remember-me, the stored credentials are overwritten with
                            // empty strings.
                            DependencyService.Get<IStorageHandler>().SetString(Constants.USER, "");
                            DependencyService.Get<IStorageHandler>().SetString(Constants.PASSWORD, "");
                        }

                        DependencyService.Get<IStorageHandler>().SetString(Constants.TOKEN, result.CurrentObject.Token);
                        // ApplicationData.UserName is read here, after Login has completed;
                        // MainMenuViewModel later shows this stored value.
                        DependencyService.Get<IStorageHandler>().SetString(Constants.USERNAME, ApplicationData.UserName);

                        // Inserting MainPage below the first page and then popping to root leaves
                        // MainPage as the only page on the stack, so Back cannot return to login.
                        Application.Current.MainPage.Navigation.InsertPageBefore(new MainPage(),
                            Application.Current.MainPage.Navigation.NavigationStack[0]);

                        await Application.Current.MainPage.Navigation.PopToRootAsync(true);
                    }
                    else
                    {
                        // Falls back to a fixed message when the result's error text is null,
                        // empty or whitespace.
                        await Application.Current.MainPage.DisplayAlert("Error",
                            string.IsNullOrWhiteSpace(result.ErrorMessage) ? "Wrong login or password" : result.ErrorMessage, "Ok");
                    }
                },
                    () => 
                {
                    // Enabled only when both entries are non-empty; whitespace counts as content.
                    return EmailEntry.Length > 0 && PasswordEntry.Length > 0;
                });
            }
        }

        public LoginViewModel()
        {
            
            Title = "WOLF OF EVENTS";
            Email = "Email";
            Password = "Password";
            RememberMe = "Remember me";
            Login = "Login";
            ResetPassword = "Reset password";

            // Prefills from storage, using the same keys that LoginCommand writes on a successful
            // login.
            EmailEntry = DependencyService.Get<IStorageHandler>().GetString(Constants.USER);
            PasswordEntry = DependencyService.Get<IStorageHandler>().GetString(Constants.PASSWORD);
            IsRememberMeEnabled = GetSettings(Constants.REMEMBERME);

        }
    }
}
