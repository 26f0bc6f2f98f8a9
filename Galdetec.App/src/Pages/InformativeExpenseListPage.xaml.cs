/*
 * Code-behind for a XAML page whose constructor builds its layout and sets the back-button title
 * shown by pages pushed above it.
 */
using System.Runtime.CompilerServices;
using System.Transactions;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformativeExpenseListPage : GaldetecBaseContentPage
    {
        public InformativeExpenseListPage()
        {
            // Builds the XAML-declared elements, so any constructor code that uses them must
            // follow this call.
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
