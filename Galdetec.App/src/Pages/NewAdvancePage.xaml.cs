/*
 * Code-behind that opens a currency picker on a button click and moves focus to a date picker or
 * days entry when their surrounding layouts are tapped.
 */
using Galdetec.App.Components;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class NewAdvancePage : GaldetecBaseContentPage
    {
        public NewAdvancePage()
        {
            InitializeComponent();
            
            // An empty title leaves the back button on pages pushed from here without text.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void CurrencySelectorButton_OnClicked(object sender, System.EventArgs e)
        {
            // OpenPage is awaited inside a main-thread callback.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await currencyExtendedPicker.OpenPage();
            });
        }

        private void PickUpStackLayout_OnTapped(object sender, System.EventArgs e)
        {
            // The whole layout acts as the tap target for this picker.
            PickUpDatePicker.Focus();
        }

        private void DaysOfTravelLayout_OnTapped(object sender, System.EventArgs e)
        {
            DaysTravelEntry.Focus();
        }
    }
}
