/*
 * Page whose XAML bindings resolve against a new MainMenuViewModel, created once per page
 * instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalvaVio.ViewModels;

namespace ZalvaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageMaster : ContentPage
    {
        public MainPageMaster()
        {
            InitializeComponent();

            BindingContext = new MainMenuViewModel();
        }
    }
}
