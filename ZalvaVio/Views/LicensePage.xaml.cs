/*
 * Code-behind for a page whose content comes wholly from its XAML; nothing is bound here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensePage : ContentPage
    {
        public LicensePage()
        {
            InitializeComponent();
        }
    }
}
