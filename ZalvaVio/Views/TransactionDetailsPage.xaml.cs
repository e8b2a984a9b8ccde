/*
 * Keeps the page's slider in step with the bound view model. When the page appears or its binding
 * context changes, the slider is set to span up to the view model's Quantity and moved to that
 * maximum. Each slider move is snapped to a multiple of StepValue, and the snapped value goes to
 * the view model to update its ticket label.
 */
using System;
using ZalvaVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionDetailsPage : ContentPage
    {
        public TransactionDetailsPage()
        {
            InitializeComponent();

            //Slider
            this.SliderMain.ValueChanged += SliderMain_ValueChanged;
            NavigationPage.SetHasBackButton(this, true);

        }

        /// <summary>
        /// Snap size for the slider; with 1, a drag to 2.6 becomes 3.
        /// </summary>
        double StepValue = 1;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            UpdateSliderValues();
        }

        void Vm_BindingContextChanged(object sender, EventArgs e)
        {
            UpdateSliderValues();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = this.BindingContext as TransactionDetailsViewModel;

            vm.BindingContextChanged += Vm_BindingContextChanged;

            UpdateSliderValues();
        }

        void UpdateSliderValues()
        {
            var vm = this.BindingContext as TransactionDetailsViewModel;

            // When Quantity is zero or less, the slider keeps its current range and value.
            if (vm.Quantity > 0)
            {
                SliderMain.Value = 0;
                SliderMain.Maximum = vm.Quantity;
                SliderMain.Value = vm.Quantity;
            }
        }

        void SliderMain_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            //General practice states that when developing for iOS, we should use this style of code when restricting
            //a slider to step values

            var newStep = Math.Round(e.NewValue / StepValue);
            // Setting Value here raises ValueChanged again, but the rounded value rounds to
            // itself, so the second pass changes nothing.
            SliderMain.Value = newStep * StepValue;

            var vm = this.BindingContext as TransactionDetailsViewModel;
            vm.UpdateSelectedTicketLabel(SliderMain.Value);
        }
    }
}
