/*
 * Loads the page layout, blanks the back-button text, and keeps the expense list from holding a
 * selection.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class MergeBankMovementWithExpensePage : GaldetecBaseContentPage
    {
        public MergeBankMovementWithExpensePage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            // Clearing the selection raises this event again with a null item.
            AvailableExpensesListView.ItemSelected += (sender, e) => {
                ((ListView)sender).SelectedItem = null;
            };
        }

    }
}
