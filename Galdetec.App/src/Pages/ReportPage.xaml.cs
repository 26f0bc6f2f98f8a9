/*
 * Keeps the navigation toolbar of a report page in step with the permission flags of its
 * ReportViewModel. When the page appears, it builds the buttons and subscribes to the view model's
 * RefreshToolbarItems event. That event is handled by the parameterless RefreshToolbarItems, which
 * moves to the main thread and calls RefreshToolBarItems; note the two names differ only in the
 * letter case of "Bar". That method adds or removes one button per flag, and each button is
 * identified by its icon file name. The toolbar is emptied when the page disappears, so each
 * appearance starts from an empty toolbar.
 */
using System;
using System.Linq;
using Galdetec.App.ViewModels;
using Galdetec.App.Views;
using Microsoft.AppCenter.Analytics;
using Polly;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    public partial class ReportPage : GaldetecBaseContentPage
    {
        public ReportPage()
        {
            InitializeComponent();
            // An empty title here affects the back button shown on pages pushed on top of this
            // one.
            NavigationPage.SetBackButtonTitle(this, "");
            // Clearing the selection straight away keeps a tapped row from staying highlighted.
            ExpensesItemListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is ReportViewModel context)
            {
                RefreshToolBarItems(context);
                // Removing the handler before adding it keeps it attached only once, even though
                // OnAppearing runs on every return to the page.
                context.RefreshToolbarItems -= RefreshToolbarItems;
                context.RefreshToolbarItems += RefreshToolbarItems;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Only the buttons are dropped; the event subscription from OnAppearing stays in
            // place.
            ToolbarItems.Clear();
        }

        /// <summary>
        /// This is the event handler, and it can be raised off the UI thread. It marshals to the
        /// main thread because the toolbar collection belongs to the UI.
        /// </summary>
        void RefreshToolbarItems()
        {
            var context = BindingContext;
            if (context is ReportViewModel reportViewModel)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    RefreshToolBarItems(reportViewModel);
                });
            }
        }


        void AddToolbarItemIfNeeded(ToolbarItem toolbarItem)
        {
            // Icons are compared by file name, so a button whose icon is already on the toolbar is
            // not added twice.
            if (ToolbarItems.Any(x => (string)x.Icon == toolbarItem.Icon.File))
            {
                return;
            }

            // The add is tried once and then retried after 0 ms and after 300 ms, so there are
            // three attempts in all. If all three throw, the last exception propagates to the
            // caller.
            Policy.Handle<Exception>()
                 .WaitAndRetry(new[]
                 {
                TimeSpan.FromMilliseconds(0),
                TimeSpan.FromMilliseconds(300),
                 }).Execute(() =>
                 {
                     this.ToolbarItems.Add(toolbarItem);
                 });
        }

        void RemoveToolbarItemIfNeeded(string iconName)
        {
            try
            {
                if (ToolbarItems.Any(x => (string)x.Icon == iconName))
                {
                    ToolbarItems.Remove(ToolbarItems.First(x => (string)x.Icon == iconName));
                }
            }
			catch(Exception ex)
			{
                // Records the toolbar state and the icon name for diagnostics, then rethrows so
                // the failure still reaches the caller.
                Analytics.TrackEvent("RemoveToolbarItemIfNeeded", new System.Collections.Generic.Dictionary<string, string>
                {
                    { "ToolbarItems null", (ToolbarItems == null).ToString() },
                    { "ToolbarItems Count", ToolbarItems.Count.ToString() },
                    { "iconName", iconName },
                    { "exception", ex.Message },
                });
                throw;
            }
            
        }

        void RefreshToolBarItems(ReportViewModel context)
        {
            // This icon is only ever removed here and never added.
            RemoveToolbarItemIfNeeded("more.png");

            // Each block below follows the same pattern: if the flag is set, the button is added,
            // which does nothing if its icon is already present; otherwise any button with that
            // icon is removed.
            if (context.CanDelete)
            {
                var deleteToolbarItem = new ToolbarItem
                {
                    Text = Helpers.LiteralsHelper.GetLiteral("SavedReportsPage_Delete"),
                    AutomationId = "DeleteReportExpenses",
                    StyleId = "DeleteReportExpenses",
                    Icon = "trash.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = context.DeleteReportCommand,
                    Parent = Parent,
                };

                AddToolbarItemIfNeeded(deleteToolbarItem);
            }
            else
            {
                RemoveToolbarItemIfNeeded("trash.png");
            }


            if (context.CanAddExpenses)
            {
                var addExpenseToolbarItem = new ToolbarItem
                {
                    Text = Helpers.LiteralsHelper.GetLiteral("AddExpensesToReport_Title"),
                    AutomationId = "AddExpensesToReport",
                    StyleId = "AddExpensesToReport",
                    Icon = "new_expense.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = context.AddExpensesToReportCommand,
                    Parent = Parent,
                };

                AddToolbarItemIfNeeded(addExpenseToolbarItem);
            }
            else
            {
                RemoveToolbarItemIfNeeded("new_expense.png");
            }


            // The detail button shows only when the header can be viewed but not edited. When
            // editing is allowed, the pen button further down takes its place, so the two never
            // appear together.
            if (context.CanViewHeader && !context.CanEditHeader)
            {
                var showReportDetailToolbarItem = new ToolbarItem
                {
                    Text = Helpers.LiteralsHelper.GetLiteral("ReportPage_Detail"),
                    AutomationId = "ViewReportDetails",
                    StyleId = "ViewReportDetails",
                    Icon = "view_details_report.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = context.ShowReportDetailCommand,
                    Parent = Parent,
                };

                AddToolbarItemIfNeeded(showReportDetailToolbarItem);
            }
            else
            {
                RemoveToolbarItemIfNeeded("view_details_report.png");
            }


            if (context.CanEditHeader)
            {
                var editReportToolbarItem = new ToolbarItem
                {
                    Text = Helpers.LiteralsHelper.GetLiteral("ReportPage_Edit"),
                    AutomationId = "EditReport",
                    StyleId = "EditReport",
                    Icon = "pen.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = context.EditReportCommand,
                    Parent = Parent,
                };

                AddToolbarItemIfNeeded(editReportToolbarItem);
            }
            else
            {
                RemoveToolbarItemIfNeeded("pen.png");
            }


            if (context.CanRecoverReport)
            {
                var recoverReportToolbarItem = new ToolbarItem
                {
                    Text = Helpers.LiteralsHelper.GetLiteral("ReportPage_RecoverReport"),
                    AutomationId = "RecoverReport",
                    StyleId = "RecoverReport",
                    Icon = "recover_report.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = context.RecoverReportCommand,
                    Parent = Parent,
                };

                AddToolbarItemIfNeeded(recoverReportToolbarItem);
            }
            else
            {
                RemoveToolbarItemIfNeeded("recover_report.png");
            }
        }
    }
}
