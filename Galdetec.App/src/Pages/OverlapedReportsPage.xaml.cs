/*
 * Sets up the overlapped reports page, blanks its back-button title and clears every list
 * selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverlapedReportsPage : GaldetecBaseContentPage
    {
        public OverlapedReportsPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            OverlapedReportsListView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection lets the same row be tapped again.
                OverlapedReportsListView.SelectedItem = null;
            };
        }
    }
}
