/*
 * Starts the app on the login page inside a navigation page, so later pages can be pushed over it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalvaVio.Views;

namespace ZalvaVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new LoginPage());
        }
    }
}
