/*
 * Code-behind for a page listing custom VAT rates: it clears list selections and, once a view
 * model is bound, adds a help toolbar button wired to that view model's command.
 */
using Galdetec.App.Helpers;
using System.Linq;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class CustomVatPage : GaldetecBaseContentPage
    {
        public CustomVatPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            // Clearing the selection right away keeps no row highlighted and lets the same row be
            // tapped again.
            AvailableCustomVatRatesListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModels.CustomVatViewModel vm = BindingContext as ViewModels.CustomVatViewModel;

            // OnAppearing runs on every appearance, so the empty-toolbar check stops duplicate
            // buttons; without a bound view model nothing is added until a later appearance.
            if (vm != null && !ToolbarItems.Any())
            {
                ToolbarItems.Add(
                    new ToolbarItem
                    {
                        Text = LiteralsHelper.GetLiteral("InternationalVAT_Help"),
                        Icon = "alert_no_read.png",
                        Order = ToolbarItemOrder.Primary,
                        Command = vm.ShowRatesHelpCommand,
                        Parent = this.Parent
                    }
                );
            }
        }
    }
}
