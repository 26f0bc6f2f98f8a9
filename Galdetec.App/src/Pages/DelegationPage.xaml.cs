/*
 * Loads the page's XAML and, if back-button overriding is on, sets a back action that leaves the
 * page only while the loading indicator is hidden.
 */
using System;
using Galdetec.App.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DelegationPage : GaldetecBaseContentPage
    {
        public DelegationPage()
        {
            InitializeComponent();

            // When this flag is false, CustomBackButtonAction is left unassigned here.
            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = async () =>
                {
                    if (!LoadingDelegation.IsVisible)
                        await Navigation.PopAsync();
                };
            }
        }
    }
}
