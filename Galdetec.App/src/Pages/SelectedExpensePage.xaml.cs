/*
 * Builds the XAML-defined expense page, blanks its back-button caption, and clears the list's
 * selection after each tap.
 */
using Galdetec.App.DTO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class SelectExpenseToConciliePage : GaldetecBaseContentPage
    {
        public SelectExpenseToConciliePage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Clearing re-raises ItemSelected with null; reassigning null changes nothing, so this
            // stops.
            AvailableExpensesListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }
    }
}
