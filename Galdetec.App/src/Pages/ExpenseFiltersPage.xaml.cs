/*
 * Code-behind that only loads the page's compiled XAML; its behavior lives in the markup and
 * bindings.
 */
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseFiltersPage : GaldetecBaseContentPage
    {
        public ExpenseFiltersPage()
        {
            InitializeComponent();
        }
    }
}
