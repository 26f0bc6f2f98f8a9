/*
 * Drives the signed-in app through its report view models and checks both the local repositories
 * and the shared server store after each step. Each test seeds expenses and reports in the store
 * under Store.Gate, signs in, runs commands on the UI thread, then polls with WaitForServer and
 * WaitUntil until the server and local records agree. EditPeriod is the shared step for changing a
 * period. It first waits for the report to be synchronized, because editing an unsynchronized
 * report only shows a toast. Profile flags changed here are put back by the base class when the
 * test is disposed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// Reports: the fast report from the menu, the removal of the expenses outside
    /// a report's period and the reports whose periods overlap.
    /// </summary>
    public class ReportPeriodTests : ReportAppTests
    {
        [Fact]
        public async Task FastReportFromTheMenuTakesTheReadyExpensesAndIsListedWithItsServerId()
        {
            // A Ready expense on the server dated one day back, which the fast report is expected
            // to take.
            var expenseId = AddServerExpense(DateTime.UtcNow.AddDays(-1));
            await SignIn();

            // The fast report gets a name the test does not know, so its server record is found
            // through the ReportId the server writes on the expense.
            Execute(Menu.CreateFastReportCommand);
            var page = (ReportViewModel)(await _app.WaitForPage<ReportPage>()).BindingContext;
            await WaitForServer(() => ServerExpense(expenseId).I("ReportId") != null);
            var server = ServerReport(ServerExpense(expenseId).I("ReportId").Value);
            // The local report is matched by the server's name, and the wait lasts until the
            // server's ExternalId has been written back onto it.
            await _app.WaitUntil(() => LocalReport(server.S("Name"))?.ExternalId == server.I("ExternalId"));
            // Once synchronized, the local record no longer carries the CreateFastReport flag.
            Assert.False(_app.OnUi(() => LocalReport(server.S("Name")).CreateFastReport));
            // The local expense points at the report by the report's server ExternalId, not by a
            // local key.
            Assert.Equal(server.I("ExternalId"), _app.OnUi(() => _app.Resolve<IExpenseRepository>().FirstOrDefault(e => e.ExternalId == expenseId).ReportId));

            var list = await OpenReportList(server.S("Name"));
            Assert.Equal(server.I("ExternalId"), _app.OnUi(() => list.MenuItemReportsData.Single(r => r.Report.Name == server.S("Name")).Report.ExternalId));
        }

        [Fact]
        public async Task ExpensesLeftOutsideAnEditedPeriodAreRemovedOnlyWhenTheCompanyAllowsIt()
        {
            // Turns on period reports for the employee until Dispose restores the old value.
            Profile("HasReportsGaldetecPeriods", true);
            // The dates are chosen against the period set in EditPeriod below, which runs from 10
            // days back to tomorrow: -2 days falls inside it and -20 days falls outside.
            var inside = AddServerExpense(DateTime.UtcNow.AddDays(-2));
            var outside = AddServerExpense(DateTime.UtcNow.AddDays(-20));
            var name = NewName("Period");
            // AddServerReport gives the default period of -30 to +1 days, so both expenses start
            // inside it.
            var id = AddServerReport(name, inside, outside);
            await SignIn();

            var report = await OpenReport(name);
            // Both expenses must be loaded before the edit, or the later checks would race the
            // first load.
            await _app.WaitUntil(() => report.MenuItemExpenseData.Count == 2);
            await EditPeriod(report, DateTime.UtcNow.Date.AddDays(-10), DateTime.UtcNow.Date.AddDays(1));
            await WaitForServer(() => ServerReport(id).I("State") == 12 && ServerExpense(outside).I("State") == 90);
            // After the edit, the page offers removing the out-of-period expenses and no longer
            // offers the approval request.
            await _app.WaitUntil(() => report.IsQuiteExpensesVisible && !report.CanRequestApprove);
            Assert.Equal(ReportStateEnum.Closed, _app.OnUi(() => LocalReport(name).State));

            // The company does not let expenses be removed from reports.
            lock (Store.Gate)
            {
                // The company refusal is switched on only for this one attempt, and finally
                // switches it back even if the toast never appears.
                Store.Company["QuiteExpensesEnabled"] = false;
            }
            try
            {
                Execute(report.RemoveExpensesOutPeriodCommand);
                await _app.TapDialog();
                await _app.WaitUntil(() => _toasts.Shown.Contains(Literal("ReportPage_CanNotRemoveExpense")));
            }
            finally
            {
                lock (Store.Gate)
                {
                    Store.Company["QuiteExpensesEnabled"] = true;
                }
            }
            // The refused removal leaves the outside expense on the report at the server.
            Assert.Equal(id, ServerExpense(outside).I("ReportId"));

            Execute(report.RemoveExpensesOutPeriodCommand);
            await _app.TapDialog();
            // With removal allowed, the outside expense is detached and the report's server State
            // returns to 1, the value AddServerReport created it with.
            await WaitForServer(() => ServerExpense(outside).I("ReportId") == null && ServerReport(id).I("State") == 1);
            Assert.Equal(id, ServerExpense(inside).I("ReportId"));
            await _app.WaitUntil(() => LocalReport(name).State == ReportStateEnum.Open
                && _app.Resolve<IExpenseRepository>().FirstOrDefault(e => e.ExternalId == outside).ReportId == null);
        }

        [Fact]
        public async Task AReportEditedIntoAnotherReportsPeriodShowsThatReportAmongTheOverlappingOnes()
        {
            // The other report keeps the default period of -30 to +1 days.
            Profile("HasReportsGaldetecPeriods", true);
            var other = NewName("Other");
            AddServerReport(other);
            var name = NewName("Earlier");
            var id = AddServerReport(name);
            lock (Store.Gate)
            {
                // The earlier report starts at -90 to -60 days, so it overlaps nothing until it is
                // edited.
                Store.Touch(ServerReport(id).Set("StartPeriod", DateTime.UtcNow.AddDays(-90)).Set("EndPeriod", DateTime.UtcNow.AddDays(-60)));
            }
            await SignIn();

            var report = await OpenReport(name);
            // The new period of -40 to -20 days overlaps the other report's -30 to +1.
            await EditPeriod(report, DateTime.UtcNow.Date.AddDays(-40), DateTime.UtcNow.Date.AddDays(-20));
            await WaitForServer(() => ServerReport(id).I("State") == 11);
            await _app.WaitUntil(() => report.ReportData.State == ReportStateEnum.Modified && report.NotificationAreaElement.Any());

            // The page shows exactly one notification, and tapping it opens the overlap alert.
            Execute(_app.OnUi(() => report.NotificationAreaElement.Single().TapActionCommand));
            Assert.Equal<object>(FloatingModalTypeEnum.AlertEditReportOverlapPeriods, _app.OnUi(() => report.ModalType));
            Execute(report.ShowOverlapingReportsCommand);
            var overlaps = (OverlapedReportsViewModel)(await _app.WaitForPage<OverlapedReportsPage>()).BindingContext;
            Assert.Contains(other, _app.OnUi(() => overlaps.OverlapedReports.Select(r => r.Name).ToList()));
        }

        /// <summary>Changes the report's period on its edit page, as the date pickers do.</summary>
        private async Task EditPeriod(ReportViewModel report, DateTime start, DateTime end)
        {
            // Editing is refused with a toast until the report is synchronized, so the edit page
            // opens only after this wait.
            await _app.WaitUntil(() => report.ReportData.SyncState == SynchronizationState.Synchronized);
            Execute(report.EditReportCommand);
            var edit = (EditReportViewModel)(await _app.WaitForPage<EditReportPage>()).BindingContext;
            // The dates are set only once the edit page reports that it has a start date.
            await _app.WaitUntil(() => edit.HasStartDate);
            _app.OnUi(() => edit.StartDateValue = start);
            _app.OnUi(() => edit.EndDateValue = end);
            Execute(edit.SaveReportCommand);
            // Returns once saving has brought the report page back.
            await _app.WaitForPage<ReportPage>();
        }
    }
}
