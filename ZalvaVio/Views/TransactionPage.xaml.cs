/*
 * Page whose XAML binds to a new TransactionViewModel created with it, so each page instance
 * starts from fresh state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalvaVio.ViewModels;

namespace ZalvaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionPage : ContentPage
    {
        public TransactionPage()
        {
            InitializeComponent();

            BindingContext = new TransactionViewModel();
        }
    }
}
