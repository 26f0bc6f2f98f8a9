/*
 * Loads the first activity page's compiled XAML, then sets the back button title that pages pushed
 * on top of it display.
 */
using Galdetec.App.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FirstActivityPage : BaseContentPage {
        public FirstActivityPage ()
        {
            InitializeComponent ();

            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
