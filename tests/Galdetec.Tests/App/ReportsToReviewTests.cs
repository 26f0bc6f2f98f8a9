using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Runtime;
using Galdetec.App.DTO;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.App.Managers.Interfaces;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// The approver's reports to review, fetched in newer/older batches by UpdatedAt. The employee's report is put in the stand-in
    /// server's state as sent for approval (State 2, first step), as PUT Api/Report/Approve by its
    /// owner leaves it.
    /// </summary>
    public class ReportsToReviewTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Signs in; in a fresh process the app has no texts in memory, so it fetches them again and
        /// returns to its start page when they arrive (ResourceManager), which may land just after
        /// the first synchronization: wait for that before tapping.
        /// </summary>
        private async Task SignIn(string user, string password)
        {
            var noTexts = !Galdetec.App.Resources.Resources.Dictionary.Any();
            await _app.SignInAndSynchronize(user, password);
            var main = _app.OnUi(() => _app.App.MainPage);
            if (noTexts)
            {
                try
                {
                    await _app.WaitUntil(() => _app.App.MainPage != main, 10);
                }
                catch (TimeoutException)
                {
                }
            }
        }

        [Fact]
        public async Task NewerAndOlderBatchesFollowUpdatedAt()
        {
            var first = SeedSentReport("First");
            var second = SeedSentReport("Second");
            await SignIn("approver@galdetec.test", "approver");
            var manager = _app.Resolve<IReportToReviewManager>();
            await _app.WaitUntil(() => manager.GetReportToReviewByExternalId(second) != null);

            // A newer fetch brings a report sent later and drops one no longer waiting.
            var third = SeedSentReport("Third");
            lock (Store.Gate)
            {
                Store.Touch(ServerReport(first).Set("State", 3));
            }
            await _app.OnUiAsync(() => manager.CheckReportsToReview(ReportsToReviewModeEnum.New, false));

            Assert.NotNull(manager.GetReportToReviewByExternalId(third));
            Assert.Null(manager.GetReportToReviewByExternalId(first));
            Assert.Equal(new[] { third, second }, manager.GetReportToReview().Where(r => r.ExternalId >= first).Select(r => r.ExternalId));
        }

        [Fact]
        public async Task ApproveAndRejectFromTheReportPage()
        {
            var incomplete = SeedSentReport("Incomplete", categoryId: null);
            var approved = SeedSentReport("To approve");
            var rejected = SeedSentReport("To reject");
            await SignIn("approver@galdetec.test", "approver");

            // Harmless mistake: approving while an expense is not ready.
            var vm = await OpenReportToReview(incomplete);
            Execute(vm.ApproveReportCommand);
            Assert.Contains("Toast.show " + Literal("ReportPage_ExpensesNoReady"), RecordedCalls.Snapshot());
            Assert.Equal(2, ServerReport(incomplete).Value<int>("State"));

            vm = await OpenReportToReview(approved);
            Execute(vm.ShowApproveReportCommand);
            Assert.Equal(FloatingModalTypeEnum.ApprovalReport, _app.OnUi(() => vm.ModalType));
            Execute(vm.ApproveReportCommand);
            await _app.WaitUntil(() => ServerReport(approved).Value<int>("State") == 4);
            await _app.WaitUntil(() => _app.Resolve<IReportToReviewManager>().GetReportToReviewByExternalId(approved) == null);

            vm = await OpenReportToReview(rejected);
            _app.OnUi(() => vm.Comments = "Missing receipt");
            Execute(vm.RejectReportCommand);
            await _app.WaitUntil(() => ServerReport(rejected).Value<int>("State") == 3);
            await _app.WaitUntil(() => _app.Resolve<IReportToReviewManager>().GetReportToReviewByExternalId(rejected) == null);
        }

        /// <summary>Reports menu, "To review" list, tap on the report.</summary>
        private async Task<ReportToReviewViewModel> OpenReportToReview(int id)
        {
            Execute(_app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext).SavedReportsCommand);
            var page = await _app.WaitForPage<SavedReportPage>();
            var list = (SavedReportViewModel)page.BindingContext;
            await _app.WaitUntil(() => list.ReportsToReviewData.Any(r => r.ExternalId == id));
            _app.OnUi(() => page.FindByName<ListView>("ReportsToReviewListView").SelectedItem = list.ReportsToReviewData.First(r => r.ExternalId == id));
            var vm = (ReportToReviewViewModel)(await _app.WaitForPage<ReportToReviewPage>()).BindingContext;
            await _app.WaitUntil(() => vm.MenuItemExpenseData.Any());
            return vm;
        }

        private void Execute(ICommand command) => _app.OnUi(() => { command.Execute(null); return true; });

        private string Literal(string key) => _app.OnUi(() => LiteralsHelper.GetLiteral(key));

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private static JObject ServerReport(int id)
        {
            lock (Store.Gate)
            {
                return Store.List("Reports").First(r => r.Value<int>("ExternalId") == id);
            }
        }

        /// <summary>
        /// The employee's report with one complete expense, as the server holds it once sent for
        /// approval.
        /// </summary>
        private static int SeedSentReport(string name, int? categoryId = 2)
        {
            lock (Store.Gate)
            {
                var s = Store;
                var id = s.NewId();
                var expense = new JObject
                {
                    ["ExternalId"] = Guid.NewGuid().ToString(), ["Provider"] = "Taxi", ["Date"] = DateTime.UtcNow.Date, ["Ammount"] = 12.5m,
                    ["CurrencyId"] = 1, ["PaymentTypeId"] = 1, ["CategoryId"] = categoryId, ["ReportId"] = id, ["IsRemoved"] = false
                };
                Api.EnrichExpense(s, expense, s.User(1));
                s.List("Expenses").Add(s.Touch(expense));
                s.List("Reports").Add(s.Touch(new JObject
                {
                    ["ExternalId"] = id, ["_Owner"] = 1, ["Name"] = name, ["State"] = 2, ["_Step"] = 0, ["WorkflowId"] = 1,
                    ["Date"] = DateTime.UtcNow.Date, ["IsRemoved"] = false
                }));
                return id;
            }
        }
    }

    /// <summary>
    /// The employee's approved reports, fetched ten a page until the server returns none.
    /// </summary>
    public class ApprovedReportsTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Signs in; in a fresh process the app has no texts in memory, so it fetches them again and
        /// returns to its start page when they arrive (ResourceManager), which may land just after
        /// the first synchronization: wait for that before tapping.
        /// </summary>
        private async Task SignIn(string user, string password)
        {
            var noTexts = !Galdetec.App.Resources.Resources.Dictionary.Any();
            await _app.SignInAndSynchronize(user, password);
            var main = _app.OnUi(() => _app.App.MainPage);
            if (noTexts)
            {
                try
                {
                    await _app.WaitUntil(() => _app.App.MainPage != main, 10);
                }
                catch (TimeoutException)
                {
                }
            }
        }

        [Fact]
        public async Task PagesOfApprovedReportsAndLoadMoreOffline()
        {
            // The newest twelve; others may be left by earlier tests in the shared stand-in server.
            var ids = Enumerable.Range(1, 12).Select(i => SeedApprovedReport("Approved " + i)).ToList();
            await SignIn("employee@galdetec.test", "employee");
            Execute(_app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext).SavedReportsCommand);
            var page = await _app.WaitForPage<SavedReportPage>();
            var list = (SavedReportViewModel)page.BindingContext;
            Execute(list.RefreshApprovedReportsCommand);
            await _app.WaitUntil(() => Approved(list).Count() == 10);
            Assert.Equal(ids.Skip(2), Approved(list).OrderBy(id => id));

            // Harmless mistake: load more offline.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                Execute(list.LoadMoreApprovedReportsCommand);
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
            Assert.Contains("Toast.show " + _app.OnUi(() => LiteralsHelper.GetLiteral("CommonResources_CheckNetwork")), RecordedCalls.Snapshot());
            Assert.Equal(10, Approved(list).Count());

            Execute(list.LoadMoreApprovedReportsCommand);
            await _app.WaitUntil(() => ids.All(Approved(list).Contains));
            Assert.Contains(_app.OnUi(() => list.ApprovedReportData), r => r.IsFakeRefreshingItem);
            Execute(list.LoadMoreApprovedReportsCommand);
            await _app.WaitUntil(() => !list.ApprovedReportData.Any(r => r.IsFakeRefreshingItem));

            _app.OnUi(() => page.FindByName<ListView>("ApprovedReportsListView").SelectedItem = list.ApprovedReportData.First(r => r.ExternalId == ids[0]));
            var vm = (ApprovedReportViewModel)(await _app.WaitForPage<ApprovedReportPage>()).BindingContext;
            Assert.Equal("Approved 1", _app.OnUi(() => vm.BaseReportData.Name));
        }

        private IEnumerable<int> Approved(SavedReportViewModel list) =>
            _app.OnUi(() => list.ApprovedReportData.Where(r => !r.IsFakeRefreshingItem).Select(r => r.ExternalId).ToList());

        private void Execute(ICommand command) => _app.OnUi(() => { command.Execute(null); return true; });

        private static int SeedApprovedReport(string name)
        {
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                var id = store.NewId();
                store.List("Reports").Add(store.Touch(new JObject
                {
                    ["ExternalId"] = id, ["_Owner"] = 1, ["Name"] = name, ["State"] = 4, ["WorkflowId"] = 1, ["Date"] = DateTime.UtcNow.Date, ["IsRemoved"] = false
                }));
                return id;
            }
        }
    }
}
