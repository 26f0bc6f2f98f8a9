/*
 * A Xamarin.Forms page that adds one localized synchronize button, bound to its configuration view
 * model's resync command, to the toolbar when it appears, and shows an informational alert when
 * tapped.
 */
using System;
using System.Linq;
using Galdetec.App.Helpers;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class ConfigurationPage : GaldetecBaseContentPage
    {
        public ConfigurationPage()
        {
            InitializeComponent();

            //Sets the BackButtonTitle on iOS to blank or an empty string.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Checking for an empty toolbar stops a duplicate button from being added on each
            // reappearance; if the binding context isn't that view model yet, nothing is added.
            if (BindingContext is ViewModels.ConfigurationViewModel viewModel && ToolbarItems.Any() == false)
            {
                ToolbarItems.Add(new ToolbarItem {
                    Text = LiteralsHelper.GetLiteral("ConfigurationPage_Synchronize"),
                    Icon = "refresh.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = viewModel.ResyncAllCommand,
                    Parent = this.Parent,
                    StyleId = "btnAttach"
                });
            }
        }
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The alert's task is not awaited.
            DisplayAlert("SmartPhoto", LiteralsHelper.GetLiteral("ConfigurationPage_SmartPhoto"), LiteralsHelper.GetLiteral("ReportProblemPage_Accept"));
        }
    } 
}
