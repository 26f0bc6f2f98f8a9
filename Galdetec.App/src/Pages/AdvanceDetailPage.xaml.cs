/*
 * Opens the report picker when the bound view model asks for it, subscribing on each appearance;
 * list selections are cleared at once so rows act as taps.
 */
namespace Galdetec.App.Pages
{
    using System;
    using Galdetec.App.ViewModels;
    using Xamarin.Forms;

    /// <summary>
    /// AdvanceDetailPage.
    /// </summary>
    public partial class AdvanceDetailPage : GaldetecBaseContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvanceDetailPage"/> class.
        /// </summary>
        public AdvanceDetailPage()
        {
            this.InitializeComponent();
            this.SetDynamicFieldsValuesListItemTemplate();

            // Clearing SelectedItem lets the same row be picked again.
            this.DynamicFieldsValuesList.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }

        /// <inheritdoc />
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.BindingContext is AdvanceDetailViewModel vm)
            {
                // Removing first keeps one subscription across repeated appearances.
                vm.NavigateToSelectableReports -= this.NavigateToSelectableReports;
                vm.NavigateToSelectableReports += this.NavigateToSelectableReports;
            }
        }

        /// <summary>
        /// NavigateToSelectableReports.
        /// </summary>
        private void NavigateToSelectableReports()
        {
            if (this.BindingContext is AdvanceDetailViewModel vm)
            {
                // Detaching here makes the handler fire once until OnAppearing attaches it again.
                vm.NavigateToSelectableReports -= this.NavigateToSelectableReports;
            }

            // Posted to the main thread since the event may be raised off it.
            Device.BeginInvokeOnMainThread(async () => await this.ReportExtendedPicker.OpenPage());
        }
    }
}
