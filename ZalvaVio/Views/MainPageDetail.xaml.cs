/*
 * Page code-behind whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaVio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPageDetail : ContentPage
	{
		public MainPageDetail()
		{
			// Builds the XAML-defined controls.
			InitializeComponent();
		}
	}
}
