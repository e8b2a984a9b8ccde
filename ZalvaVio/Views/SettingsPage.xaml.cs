/*
 * Settings page whose switch handlers save each new state under the beep or vibrate key through
 * the view model's SetSettings. Every flip is therefore stored the moment it happens.
 */
using Models.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalvaVio.ViewModels;

namespace ZalvaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();

            BindingContext = new SettingsViewModel();
        }

        public void OnChangeBeepSwitch(object sender, ToggledEventArgs e)
        {
            (this.BindingContext as SettingsViewModel).SetSettings(Constants.BEEP, e.Value);
        }

        public void OnChangeVibratesSwitch(object sender, ToggledEventArgs e)
        {
            (this.BindingContext as SettingsViewModel).SetSettings(Constants.VIBRATE, e.Value);
        }
    }
}
