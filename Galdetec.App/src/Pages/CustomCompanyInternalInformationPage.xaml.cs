/*
 * Shows a web view whose links starting with "http" (https included) open in the device browser
 * instead of the page, and whose back action pops the page.
 */
using System;
using Galdetec.App.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomCompanyInternalInformationPage : GaldetecBaseContentPage
    {
        public CustomCompanyInternalInformationPage()
        {
            InitializeComponent();
            
            _webView.Navigating += (s, e) =>
            {
                if (e.Url.StartsWith("http"))
                {
                    Device.OpenUri(new Uri(e.Url));
                    // Cancelling stops the web view from loading the address itself.
                    e.Cancel = true;
                }
            };
            CustomBackButtonAction = async () => { await Navigation.PopAsync(); }; 
        }
    }
}
