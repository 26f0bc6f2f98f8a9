/*
 * Xamarin.Forms page whose constructor loads its XAML layout, then clears its back-button title.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class AutoCompletePage : GaldetecBaseContentPage
    {
        public AutoCompletePage()
        {
            InitializeComponent();
            // Pages pushed above this one show no title text beside their back button.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
