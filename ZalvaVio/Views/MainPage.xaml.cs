/*
 * Builds the app's main menu-and-content shell. The constructor creates the view model, hides the
 * navigation bar, and shows a transaction page in the content area. Back presses close the open
 * menu or ask whether to exit. Menu selections open a link, show a dialog, log out to a login
 * page, or swap in the selected item's page.
 */
using ZalvaVio.DependencyInterfaces;
using Models.Enums;
using Models.Models;
using Models.Utils;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZalvaVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaVio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : MasterDetailPage
	{
		public MainPage()
		{
			InitializeComponent();

			var viewModel = new MainViewViewModel();
			BindingContext = viewModel;

			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			// The handler clears the selection when it finishes, so tapping the same item again
			// raises the event again.
			MasterPage.ListView.ItemSelected += ListView_ItemSelected;

			var transPage = new TransactionPage();
			transPage.Title = viewModel.Title;
			Detail = new NavigationPage(transPage);
		}

		/// <summary>
		/// Always returns true, so the platform never performs its own back navigation.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (IsPresented)
			{
				IsPresented = false;
				return true;
			}
			else
			{
				AskForLogout();
			}

			return true;
		}

		private async void AskForLogout()
		{
			var answer = await Application.Current.MainPage.DisplayAlert("Warning", "You want to exit?", "Ok", "Cancel");
			if (answer)
			{
				DependencyService.Get<IAppStateHandler>().CloseApp();
			}
		}

		private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// The event also fires with a null item when the selection is cleared; the null check
			// ignores that case.
			var item = e.SelectedItem as MainPageMenuItem;
			if (item == null)
				return;

			switch (item.Id)
			{
				case (int)MainpageMenuItem.Community:
					IsPresented = false;
					Device.OpenUri(new Uri(Constants.WOE));
					break;
				case (int)MainpageMenuItem.AppInfo:
					{
						IsPresented = false;

						if (Device.RuntimePlatform == Device.Android)
							await Task.Delay(200);

						DependencyService.Get<IAlertHandler>().ShowAboutDialog();
						break;
					}

				case (int)MainpageMenuItem.LogOut:
					IsPresented = false;
					var answer = await Application.Current.MainPage.DisplayAlert("", "You want to log out?", "OK", "Cancel");
					if (answer)
					{
						Application.Current.MainPage = new NavigationPage(new LoginPage());
					}
					break;
				default:
					IsPresented = false;

					// TargetType must be a Page type with a parameterless constructor, or this
					// line throws.
					var page = (Page)Activator.CreateInstance(item.TargetType);
					page.Title = item.Title;

					if (Device.RuntimePlatform == Device.Android)
					{
						await Task.Delay(200);
						// The new page is inserted below the current root and everything above it
						// is popped, so it becomes the root of the existing detail NavigationPage
						// instead of a new one.
						Detail.Navigation.InsertPageBefore(page, Detail.Navigation.NavigationStack[0]);
						await Detail.Navigation.PopToRootAsync();
					}
					else
					{
						Detail = new NavigationPage(page);
					}
					MasterPage.Title = "Menu";
					break;
			}

			MasterPage.ListView.SelectedItem = null;
		}

	}
}
