/*
 * Builds the page from its XAML, keeps list rows from staying selected, and sets its back-button
 * title.
 */
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    using Core;


    public partial class UserDelegationPage : BaseContentPage
    {
        public UserDelegationPage()
        {
            InitializeComponent();
            // Clearing the selection lets the same row be tapped again; this also re-raises
            // ItemSelected with a null item.
            UsersDelegateListview.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
            

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");


        }

    }

  
}
