/*
 * Shows a report for review, keeps its expense list from holding a selection, and adds a secondary
 * toolbar entry that runs the bound view model's report-detail command once the page appears.
 */
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportToReviewPage : GaldetecBaseContentPage
    {
        public ReportToReviewPage()
        {
            this.InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            ExpensesItemListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as ReportToReviewViewModel;
            // The Any check stops a duplicate entry each time the page reappears; a missing or
            // different binding context adds nothing.
            if (viewModel != null && !this.ToolbarItems.Any())
            {
                this.ToolbarItems.Add(new ToolbarItem
                {
                    Text = LiteralsHelper.GetLiteral("ReportPage_Detail"),
                    Icon = "view_details_report.png",
                    Order = ToolbarItemOrder.Secondary,
                    Command = viewModel.ShowReportDetailCommand,
                    Parent = this.Parent
                });
            }

        }
    }
}
