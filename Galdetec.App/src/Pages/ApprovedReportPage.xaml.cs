/*
 * Page listing an approved report's expenses, with a toolbar built from its
 * ApprovedReportViewModel. Row selection is cleared at once, and the first appearance adds
 * secondary toolbar items bound to the view model's commands.
 */
using System.Linq;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
	public partial class ApprovedReportPage : GaldetecBaseContentPage
	{
		public ApprovedReportPage()
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");

			ExpensesListView.ItemSelected += (sender, e) =>
			{
				var lv = (ListView)sender;
				// Clearing the selection stops a tapped row from staying highlighted; the handler
				// then fires again with a null item.
				lv.SelectedItem = null;
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// OnAppearing runs on every return to the page, so the empty-toolbar check keeps items
			// from being added twice.
			if (BindingContext is ApprovedReportViewModel vm && !ToolbarItems.Any())
			{
				// CanRecoverReport is read only here, so a later change to it never adds or
				// removes this item.
				if (vm.CanRecoverReport)
				{
					ToolbarItems.Add(new ToolbarItem
					{
						Text = LiteralsHelper.GetLiteral("ReportPage_RecoverReport"),
						Icon = "recover_report.png",
						Order = ToolbarItemOrder.Secondary,
						Command = vm.RecoverReportCommand,
						Parent = Parent
					});
				}

				ToolbarItems.Add(new ToolbarItem
				{
					Text = LiteralsHelper.GetLiteral("ReportPage_Detail"),
					Icon = "view_details_report.png",
					Order = ToolbarItemOrder.Secondary,
					Command = vm.ShowReportDetailCommand,
					Parent = Parent
				});
			}
		}
	}
}
