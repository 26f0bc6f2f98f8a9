/*
 * Shows a license agreement page that the user cannot leave by going back, and builds its text
 * each time it appears. Each entry in the view model's Texts becomes one label, with title entries
 * set in bold.
 */
using System;

using Galdetec.App.Core;
using Galdetec.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EndUserLicenseAgreementPage : BaseContentPage
    {
        public EndUserLicenseAgreementPage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);


            // The swipe gesture that opens the side menu is turned off, but only when the app's
            // root page is a MasterDetailPage.
            if (Application.Current.MainPage is MasterDetailPage)
            {
                ((Xamarin.Forms.MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;
            }

            if (base.Navigation != null)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var vm = BindingContext as EndUserLicenseAgreementViewModel;

            if(vm.Texts != null)
            {
                // Clearing first stops the labels from being added twice when the page appears
                // again.
                TextStackLayout.Children.Clear();

                foreach (var item in vm.Texts)
                {
                    var label = new Label() { LineHeight = 1.5, Text = item.Value, TextColor = Color.Black, FontSize = 14};

                    // Any key containing "Title" is drawn at 15 bold; other entries stay at 14
                    // regular.
                    if(item.Key.Contains("Title"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                        label.FontSize = 15;
                    }

                    TextStackLayout.Children.Add(label);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true handles the hardware back press, so the page stays open.
            return true;
        }
    }
}
