/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML, shows an empty back-button
 * title, and clears the list's selection after each tap.
 */
using Galdetec.App.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddExpensesToReportPage : GaldetecBaseContentPage
    {
        public AddExpensesToReportPage()
        {
            InitializeComponent();
            
            NavigationPage.SetBackButtonTitle(this, "");

            // Resetting SelectedItem stops the row from staying highlighted and lets the same row
            // fire ItemSelected again.
            AvailableExpensesListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }
    }

}
