/*
 * Code-behind page that blanks its back-button title and clears any list selection as soon as it
 * is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Galdetec.App.Components;

using Galdetec.App.Views;
using Galdetec.App.ViewModels;

using Galdetec.App.Data;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MergeExpenseWithBankMovementsPage : GaldetecBaseContentPage
    {
        public MergeExpenseWithBankMovementsPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Nulling the selection keeps rows unhighlighted, so tapping the same row again raises
            // ItemSelected anew.
            AvailableMovementsListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;               
            };
        }
    }
}
