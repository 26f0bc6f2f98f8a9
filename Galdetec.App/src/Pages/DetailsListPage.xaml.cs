/*
 * Shows a compiled XAML list page that clears the list's selection immediately after each item is
 * selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsListPage : Galdetec.App.Pages.GaldetecBaseContentPage {
        
        public DetailsListPage() {
            InitializeComponent();
            DetailsListView.ItemSelected += (s, e) =>
            {
                if (s is ListView listView)
                {
                    // Assigning null raises ItemSelected again, and this handler then just assigns
                    // null once more.
                    listView.SelectedItem = null;
                }
            };
        }
    }
}
