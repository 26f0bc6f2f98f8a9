/*
 * Drives the app's report flows through the view models its pages bind, then checks both the app's
 * local repository and the server's Store. ReportAppTests gives each test class a fresh AppHarness
 * and redirects Console output through ToastWriter to collect the toasts. It records an id at
 * construction so that Dispose can delete the rows added afterwards and restore any profile keys
 * changed with Profile. Helpers seed server rows under Store.Gate, open the report list or a
 * report through the menu, and poll either server state (WaitForServer, under the lock) or app
 * state (_app.WaitUntil). Commands and view-model reads go through _app.OnUi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// Reports: create, list and delete, add and remove expenses, edit, send for
    /// approval and recover, through the view models the pages bind.
    /// </summary>
    public class ReportTests : ReportAppTests
    {
        [Fact]
        public async Task CreateReportManuallyWithAnExpenseThenDeleteItWhenTheProfileMayNot()
        {
            // The expense is seeded before sign-in, so it already exists on the server when the
            // app first synchronizes.
            var expenseId = AddServerExpense(DateTime.UtcNow.AddDays(-1));
            var name = "Manual " + Guid.NewGuid().ToString("N").Substring(0, 6);
            lock (Store.Gate)
            {
                // CanDeleteReport is false only while signing in and is back to true afterwards.
                // The deletion attempt at the end still expects the refusal toast, so the test
                // relies on the app keeping the value it read at sign-in.
                Store.User(1)["CanDeleteReport"] = false;
            }
            try
            {
                await SignIn();
            }
            finally
            {
                lock (Store.Gate)
                {
                    Store.User(1)["CanDeleteReport"] = true;
                }
            }

            Execute(Menu.NewReportCommand);
            var vm = (NewReportViewModel)(await _app.WaitForPage<NewReportPage>()).BindingContext;
            // Waits until the page has proposed a name, so the test's edits land after that
            // initial fill.
            await _app.WaitUntil(() => !string.IsNullOrEmpty(vm.ReportName));

            // Harmless mistake: a blank name.
            _app.OnUi(() => vm.ReportName = " ");
            Execute(vm.SaveCommand);
            Assert.True(_app.OnUi(() => vm.ReportNameEmptyRequired));
            Assert.Contains(Literal("ManualExpensePage_RequiredEmptyFields"), _toasts.Shown);

            _app.OnUi(() => vm.ReportName = name);
            // Picks the report rule by its displayed text.
            _app.OnUi(() => vm.SelectedReportRuleStr = "Gastos del mes");
            Execute(vm.AddExpensesCommand);
            var add = (AddExpensesToReportViewModel)(await _app.WaitForPage<AddExpensesToReportPage>()).BindingContext;
            // Expenses are matched by ExternalId. The seeded provider names are random, and other
            // rows from the shared server may be listed too.
            await _app.WaitUntil(() => add.AvailableExpenses.Any(x => x.Expense.SummarizedExpense.ExternalId == expenseId));
            _app.OnUi(() => add.SelectedExpenseData = add.AvailableExpenses.First(x => x.Expense.SummarizedExpense.ExternalId == expenseId));
            Execute(add.AddExpensesToReportCommand);
            // Adding the expense returns to the same NewReportPage, whose view model vm is saved
            // next.
            await _app.WaitForPage<NewReportPage>();
            Execute(vm.SaveCommand);

            // Polls until the server holds a non-removed report with this unique name.
            var report = await ServerReport(name);
            // State 1 is also what AddServerReport gives an open report.
            Assert.Equal(1, report.I("State"));
            // The server links the expense by its ReportId. The app's local copy then receives the
            // server's ExternalId.
            await WaitForServer(() => ServerExpense(expenseId).I("ReportId") == report.I("ExternalId"));
            await _app.WaitUntil(() => LocalReport(name)?.ExternalId == report.I("ExternalId"));
            Assert.Equal(ReportStateEnum.Open, _app.OnUi(() => LocalReport(name).State));

            // Harmless mistake: the profile may not delete reports.
            var list = await OpenReportList(name);
            var item = _app.OnUi(() => list.MenuItemReportsData.First(r => r.Report.Name == name));
            // The row item is also passed as the command parameter, matching how the list invokes
            // it.
            Execute(item.DeleteReportCommand, item);
            Assert.Contains(Literal("SavedReportsPage_CannotDeleteReport"), _toasts.Shown);
            Assert.NotNull(_app.OnUi(() => LocalReport(name)));
        }

    }

    /// <summary>Send a report for approval.</summary>
    public class SendReportForApprovalTests : ReportAppTests
    {
        [Fact]
        public async Task SendWithTheElectronicSignatureAndCcReachesTheApproverUnlessTheReportIsEmpty()
        {
            // Each Profile change is undone in Dispose.
            Profile("AllowReviewReportWithoutReceipts", false);
            Profile("ElectronicSignatureEnabled", true);
            Profile("ElectronicSignatureApplyToAllWorkflows", true);
            // One report with no expenses and one holding a fresh expense, both already on the
            // server before sign-in.
            var empty = NewName("Empty");
            AddServerReport(empty);
            var name = NewName("Trip");
            var id = AddServerReport(name, AddServerExpense(DateTime.UtcNow.AddDays(-2)));
            await SignIn();

            // Harmless mistake: a report with no expenses.
            var report = await OpenReport(empty);
            Execute(report.StartRequestApproveFlowCommand);
            Assert.Contains(Literal("ReportPage_ReportWithoutExpenses"), _toasts.Shown);
            // No modal opens for the empty report; only the toast is shown.
            Assert.Null(_app.OnUi(() => report.ModalType));
            // Pops the report page before the next report is opened through the menu.
            await _app.OnUiAsync(() => report.Navigation.PopAsync());

            report = await OpenReport(name);
            await _app.WaitUntil(() => report.MenuItemExpenseData.Any());
            Execute(report.StartRequestApproveFlowCommand);
            // With the signature flags set, the signature modal comes before the request modal.
            await _app.WaitUntil(() => Equals(report.ModalType, FloatingModalTypeEnum.ElectronicSignature));
            // Any byte stream serves as the signature parameter here.
            Execute(report.ValidateSignatureCommand, new MemoryStream(Encoding.ASCII.GetBytes("signature")));
            Assert.Equal<object>(FloatingModalTypeEnum.RequestApproveReport, _app.OnUi(() => report.ModalType));
            // One well-formed and one malformed CC entry. The send is still expected to reach the
            // server below.
            _app.OnUi(() => report.CC = "boss@galdetec.test, not-an-address");
            _app.OnUi(() => report.Comments = "Trip to Bilbao");
            Execute(report.SendReportCommand);

            // State 2 is the server's sent-for-approval state, which the app shows as Pending.
            await WaitForServer(() => ServerReport(id).I("State") == 2);
            await _app.WaitUntil(() => LocalReport(name).State == ReportStateEnum.Pending);
            Assert.Contains(Literal("ReportPage_RequestSuccessfully"), _toasts.Shown);
            Assert.IsType<SavedReportPage>(_app.CurrentPage);
            lock (Store.Gate)
            {
                // Checked under the lock because Api.IsReviewer reads the Store.
                Assert.True(Api.IsReviewer(Store, ServerReport(id), 2));
            }
        }
    }

    /// <summary>Sending for approval when the server refuses the request.</summary>
    public class RefusedApprovalRequestTests : ReportAppTests
    {
        [Fact]
        public async Task RefusedRequestPutsTheReportBackToOpenAndShowsTheServersReason()
        {
            // No profile flags are changed here, so the request modal opens directly and the
            // refusal comes from the server.
            var name = NewName("Nothing");
            var id = AddServerReport(name);
            await SignIn();

            var report = await OpenReport(name);
            Execute(report.StartRequestApproveFlowCommand);
            Assert.Equal<object>(FloatingModalTypeEnum.RequestApproveReport, _app.OnUi(() => report.ModalType));
            Execute(report.SendReportCommand);

            // After sending, the app navigates to the saved reports list. That list's view model
            // shows the rejection modal with the server's text.
            var list = (SavedReportViewModel)(await _app.WaitForPage<SavedReportPage>()).BindingContext;
            await _app.WaitUntil(() => Equals(list.ModalType, FloatingModalTypeEnum.RejectedReportReason));
            Assert.Equal("The report has no expenses", _app.OnUi(() => list.ModalLiveInfo));
            // Both copies stay open: nothing changed locally or on the server.
            Assert.Equal(ReportStateEnum.Open, _app.OnUi(() => LocalReport(name).State));
            Assert.Equal(1, ServerReport(id).I("State"));
        }
    }

    /// <summary>Delete a report from "My reports".</summary>
    public class DeleteReportTests : ReportAppTests
    {
        [Fact]
        public async Task DeletedReportLeavesTheListAndIsRemovedOnTheServerWithItsExpensesFreed()
        {
            var expenseId = AddServerExpense(DateTime.UtcNow.AddDays(-3));
            var name = NewName("Old");
            var id = AddServerReport(name, expenseId);
            await SignIn();

            var list = await OpenReportList(name);
            var item = _app.OnUi(() => list.MenuItemReportsData.First(r => r.Report.Name == name));
            // The deletion only proceeds after the confirmation dialog is tapped.
            Execute(item.DeleteReportCommand, item);
            await _app.TapDialog();

            await _app.WaitUntil(() => !list.MenuItemReportsData.Contains(item));
            Assert.Null(_app.OnUi(() => LocalReport(name)));
            // The server marks the row IsRemoved and keeps it, so ServerReport(id) still finds it.
            await WaitForServer(() => ServerReport(id).B("IsRemoved"));
            // Deleting the report frees its expense, leaving the expense's ReportId null.
            Assert.Null(ServerExpense(expenseId).I("ReportId"));
        }

        [Fact]
        public async Task ADeleteTheServerRefusesIsKeptToBeSentAgain()
        {
            var name = NewName("Sent");
            var id = AddServerReport(name);
            await SignIn();
            var list = await OpenReportList(name);
            // Meanwhile the report was sent for approval from elsewhere; the server refuses its delete.
            lock (Store.Gate)
            {
                // The state changes after the list is loaded, so the app still treats the report
                // as open and deletable.
                ServerReport(id)["State"] = 2;
            }
            // Subscribed before deleting so the report synchronization's finish message cannot be
            // missed. TrySetResult tolerates later messages.
            var synchronized = new TaskCompletionSource<bool>();
            _app.Resolve<TinyMessenger.ITinyMessengerHub>().Subscribe<EntitySynchronizationFinished>(m =>
            {
                if (m.EntityType == typeof(Galdetec.App.Data.Entities.Report))
                {
                    synchronized.TrySetResult(true);
                }
            });

            var item = _app.OnUi(() => list.MenuItemReportsData.First(r => r.Report.Name == name));
            Execute(item.DeleteReportCommand, item);
            await _app.TapDialog();
            // WaitAsync throws TimeoutException if no report synchronization finishes within 30
            // seconds.
            await synchronized.Task.WaitAsync(TimeSpan.FromSeconds(30));

            Assert.False(ServerReport(id).B("IsRemoved"));
            // Queried directly, because LocalReport skips removed reports. The kept row is removed
            // locally but not synchronized, so it can be sent again.
            var kept = _app.OnUi(() => _app.Resolve<IReportRepository>().FirstOrDefault(r => r.Name == name));
            Assert.True(kept.IsRemoved);
            Assert.NotEqual(SynchronizationState.Synchronized, kept.SyncState);
        }
    }

    /// <summary>Add expenses to a report and remove them.</summary>
    public class ReportExpensesTests : ReportAppTests
    {
        [Fact]
        public async Task AddedAndRemovedExpensesChangeTheReportLocallyAndOnTheServer()
        {
            // kept starts in the report; added is free until the test adds it.
            var kept = AddServerExpense(DateTime.UtcNow.AddDays(-4));
            var added = AddServerExpense(DateTime.UtcNow.AddDays(-2));
            var name = NewName("Visit");
            var id = AddServerReport(name, kept);
            await SignIn();

            var report = await OpenReport(name);
            await _app.WaitUntil(() => report.MenuItemExpenseData.Any());
            Execute(report.AddExpensesToReportCommand);
            var add = (AddExpensesToReportViewModel)(await _app.WaitForPage<AddExpensesToReportPage>()).BindingContext;
            await _app.WaitUntil(() => add.AvailableExpenses.Any(x => x.Expense.SummarizedExpense.ExternalId == added));
            _app.OnUi(() => add.SelectedExpenseData = add.AvailableExpenses.First(x => x.Expense.SummarizedExpense.ExternalId == added));
            Execute(add.AddExpensesToReportCommand);
            // Adding returns to the ReportPage whose view model, report, is reused for the
            // removal.
            await _app.WaitForPage<ReportPage>();
            await WaitForServer(() => ServerExpense(added).I("ReportId") == id);

            // The command parameter is the list's item for the kept expense.
            Execute(report.RemoveExpenseCommand, _app.OnUi(() => report.MenuItemExpenseData.First(x => x.SummarizedExpense.ExternalId == kept)));
            await _app.TapDialog();
            await _app.WaitUntil(() => report.MenuItemExpenseData.All(x => x.SummarizedExpense.ExternalId != kept));
            // Removal frees the kept expense on the server, while the added one stays linked.
            await WaitForServer(() => ServerExpense(kept).I("ReportId") == null);
            Assert.Equal(id, ServerExpense(added).I("ReportId"));
        }
    }

    /// <summary>Edit the report header and see the detail, with the harmless mistakes of adding expenses and editing.</summary>
    public class EditReportTests : ReportAppTests
    {
        [Fact]
        public async Task EditedNameReachesTheServerAndTheDetail()
        {
            var name = NewName("Meeting");
            var id = AddServerReport(name);
            await SignIn();

            var report = await OpenReport(name);
            Execute(report.EditReportCommand);
            var edit = (EditReportViewModel)(await _app.WaitForPage<EditReportPage>()).BindingContext;
            // Waits for the edit page to load the current name before replacing it.
            await _app.WaitUntil(() => edit.ReportName == name);
            var renamed = NewName("Renamed");
            _app.OnUi(() => edit.ReportName = renamed);
            Execute(edit.SaveReportCommand);
            await _app.WaitForPage<ReportPage>();
            await WaitForServer(() => ServerReport(id).S("Name") == renamed);
            // Waits for the rename to be synchronized before opening the detail, so the detail
            // reads the new name.
            await _app.WaitUntil(() => report.ReportData.SyncState == SynchronizationState.Synchronized);

            Execute(report.ShowReportDetailCommand);
            var detail = (ReportDetailViewModel)(await _app.WaitForPage<ReportDetailPage>()).BindingContext;
            Assert.Equal(renamed, _app.OnUi(() => detail.ReportName));
        }

        [Fact]
        public async Task AddingExpensesToOrEditingAReportNotYetSynchronizedOnlyShowsItsToast()
        {
            await SignIn();
            // Offline from the start, so the fast report never reaches the server and stays
            // unsynchronized.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                Execute(Menu.CreateFastReportCommand);
                var report = (ReportViewModel)(await _app.WaitForPage<ReportPage>()).BindingContext;
                await _app.WaitUntil(() => report.ReportData != null);
                Execute(report.AddExpensesToReportCommand);
                Execute(report.EditReportCommand);
                // Exactly two toasts, one for each command. _toasts is new for each test instance,
                // so earlier tests cannot add to the count.
                Assert.Equal(2, _toasts.Shown.Count(t => t == Literal("ReportPage_ReportNotSynchronized")));
                // Neither command navigated away.
                Assert.IsType<ReportPage>(_app.CurrentPage);
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
        }
    }

    /// <summary>Recover a sent report, and undo its changes.</summary>
    public class RecoverReportTests : ReportAppTests
    {
        [Fact]
        public async Task RecoveredPendingReportIsEditableAgainUntilItsChangesAreUndoneButNotWhileOffline()
        {
            var expenseId = AddServerExpense(DateTime.UtcNow.AddDays(-2));
            var name = NewName("Sent");
            var id = AddServerReport(name, expenseId);
            lock (Store.Gate)
            {
                // State 2 with _Step 0 puts the report on the server as sent for approval before
                // the app first synchronizes.
                Store.Touch(ServerReport(id).Set("State", 2).Set("_Step", 0));
            }
            await SignIn();
            var report = await OpenReport(name);

            // Harmless mistake: confirming while offline.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                Execute(report.RecoverReportCommand);
                await _app.TapDialog();
                // The network toast may appear after the dialog closes, so it is polled rather
                // than asserted at once.
                await _app.WaitUntil(() => _toasts.Shown.Contains(Literal("CommonResources_CheckNetwork")));
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
            // The offline attempt changed nothing locally or on the server.
            Assert.Equal(ReportStateEnum.Pending, _app.OnUi(() => LocalReport(name).State));
            Assert.Equal(2, ServerReport(id).I("State"));

            Execute(report.RecoverReportCommand);
            await _app.TapDialog();
            // The server's state 7 pairs with the local Recovered state below.
            await WaitForServer(() => ServerReport(id).I("State") == 7);
            await _app.WaitUntil(() => LocalReport(name).State == ReportStateEnum.Recovered);
            Assert.IsType<SavedReportPage>(_app.CurrentPage);

            // Refreshed, the recovered report loses its expense, then its changes are undone.
            var list = (SavedReportViewModel)_app.CurrentPage.BindingContext;
            // A refresh is needed before the recovered report carries its RecoveredDate.
            Execute(list.RefreshCommand);
            await _app.WaitUntil(() => LocalReport(name).RecoveredDate != null);
            report = await OpenReport(name);
            await _app.WaitUntil(() => report.MenuItemExpenseData.Any());
            // Removes the report's only expense.
            Execute(report.RemoveExpenseCommand, _app.OnUi(() => report.MenuItemExpenseData.First()));
            await _app.TapDialog();
            await WaitForServer(() => ServerExpense(expenseId).I("ReportId") == null);
            Execute(report.UndoReportChangesCommand);
            // Undoing restores State 2 on the server and links the expense to the report again.
            await WaitForServer(() => ServerReport(id).I("State") == 2 && ServerExpense(expenseId).I("ReportId") == id);
            await _app.WaitUntil(() => LocalReport(name).State == ReportStateEnum.Pending);
        }
    }

    /// <summary>
    /// One fresh app per test class, the toasts it shows, and the steps a user takes through the reports.
    /// </summary>
    public abstract class ReportAppTests : IDisposable
    {
        protected const string Employee = "employee@galdetec.test";
        protected readonly AppHarness _app = new AppHarness();
        protected readonly ToastWriter _toasts = new ToastWriter(Console.Out);

        /// <summary>
        /// Takes a fresh id from the Store. Dispose removes rows whose id is greater than this one.
        /// For example, with _firstId at 500, a report created as 503 is removed and a seed row 12
        /// is kept.
        /// </summary>
        protected ReportAppTests()
        {
            lock (Store.Gate)
            {
                _firstId = Store.NewId();
            }
            // From here on every Console line passes through _toasts. Dispose puts the previous
            // writer back.
            Console.SetOut(_toasts);
        }

        public void Dispose()
        {
            Console.SetOut(_toasts.Inner);
            _app.Dispose();
            lock (Store.Gate)
            {
                // Entries were inserted at index 0, so they are restored newest first. If a key
                // was changed twice, the value saved first is applied last and wins.
                _profile.ForEach(p => Store.User(1)[p.Key] = p.Value);
                // The rows this test's server and app added go, so the next test class finds the seed.
                foreach (var rows in new[] { "Reports", "Expenses", "Notifications" })
                {
                    // Rows with neither ExternalId nor id compare null > _firstId as false and are
                    // kept.
                    Store.List(rows).RemoveAll(r => (r.I("ExternalId") ?? r.I("id")) > _firstId);
                }
            }
        }

        private readonly int _firstId;

        /// <summary>
        /// The values the profile keys held before Profile changed them, newest first.
        /// </summary>
        private readonly List<KeyValuePair<string, JToken>> _profile = new List<KeyValuePair<string, JToken>>();

        /// <summary>Changes the employee's profile on the server until the test ends.</summary>
        protected void Profile(string key, JToken value)
        {
            lock (Store.Gate)
            {
                // Saves the current value before overwriting it, so Dispose can restore it.
                _profile.Insert(0, new KeyValuePair<string, JToken>(key, Store.User(1)[key]));
                Store.User(1)[key] = value;
            }
        }

        /// <summary>Taps the report in "My reports": the row's selection reaches the view model through
        /// the list view's two-way binding before the page clears it.</summary>
        protected async Task<ReportViewModel> OpenReport(string name)
        {
            var list = await OpenReportList(name);
            // The list view is found by its x:Name on the page.
            var rows = (await _app.WaitForPage<SavedReportPage>()).FindByName<ListView>("ReportsListView");
            _app.OnUi(() => rows.SelectedItem = list.MenuItemReportsData.First(r => r.Report.Name == name));
            return (ReportViewModel)(await _app.WaitForPage<ReportPage>()).BindingContext;
        }

        /// <summary>An open report of the employee on the server holding the given expenses.</summary>
        protected static int AddServerReport(string name, params string[] expenseIds)
        {
            var s = Store;
            lock (s.Gate)
            {
                // ExternalId is an int here, while expense ids are strings.
                var id = (int)s.NewId();
                var report = new JObject
                {
                    ["ExternalId"] = id, ["_Owner"] = 1, ["State"] = 1, ["Name"] = name, ["WorkflowId"] = s.User(1)["DefaultWorkflowId"] ?? 1,
                    ["Date"] = DateTime.UtcNow, ["StartPeriod"] = DateTime.UtcNow.AddDays(-30), ["EndPeriod"] = DateTime.UtcNow.AddDays(1)
                };
                s.Touch(report);
                s.List("Reports").Add(report);
                // Expenses are linked by string ExternalId. Unknown ids are skipped, and passing
                // none leaves an empty report.
                foreach (var e in s.List("Expenses").Where(e => expenseIds.Contains(e.S("ExternalId"))))
                {
                    s.Touch(e.Set("ReportId", id));
                }
                return id;
            }
        }

        protected static JObject ServerReport(int externalId)
        {
            lock (Store.Gate)
            {
                // First throws if no report has this id.
                return Store.List("Reports").First(r => r.I("ExternalId") == externalId);
            }
        }

        /// <summary>
        /// Six hex characters of a new GUID keep names distinct across tests that share the server.
        /// </summary>
        protected static string NewName(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Resolved from the server's services on each access.
        /// </summary>
        protected static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        /// <summary>Signs the employee in and waits for the expense list the menu starts from.</summary>
        protected async Task SignIn()
        {
            await _app.SignInAndSynchronize(Employee, "employee");
            // The menu commands the tests use are reached from this page's master.
            await _app.WaitForPage<SavedExpensesPage>();
        }

        protected async Task<SavedReportViewModel> OpenReportList(string name)
        {
            // The list may fill after the page appears, so it waits for the named report.
            Execute(Menu.SavedReportsCommand);
            var list = (SavedReportViewModel)(await _app.WaitForPage<SavedReportPage>()).BindingContext;
            await _app.WaitUntil(() => list.MenuItemReportsData.Any(r => r.Report.Name == name));
            return list;
        }

        protected MenuViewModel Menu => _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);

        /// <summary>
        /// Returns true only because OnUi takes a function with a result.
        /// </summary>
        protected void Execute(ICommand command, object parameter = null) => _app.OnUi(() => { command.Execute(parameter); return true; });

        protected string Literal(string key) => _app.OnUi(() => LiteralsHelper.GetLiteral(key));

        /// <summary>
        /// Skips rows marked removed, so a deleted report reads as null.
        /// </summary>
        protected Galdetec.App.DTO.Report LocalReport(string name) =>
            _app.Resolve<IReportRepository>().FirstOrDefault(r => r.Name == name && !r.IsRemoved);

        /// <summary>A complete (Ready) expense of the employee, as the server holds one after it was sent.</summary>
        protected static string AddServerExpense(DateTime date)
        {
            var s = Store;
            lock (s.Gate)
            {
                // A new id as a string becomes the ExternalId. The row is passed through
                // Api.EnrichExpense with the employee's user before being stored.
                var e = new JObject
                {
                    ["ExternalId"] = s.NewId().ToString(), ["Provider"] = "Taxi " + Guid.NewGuid().ToString("N").Substring(0, 6), ["Date"] = date,
                    ["Ammount"] = 25.5m, ["CurrencyId"] = 1, ["PaymentTypeId"] = 1, ["CategoryId"] = 4, ["Source"] = 1
                };
                Api.EnrichExpense(s, e, s.User(1));
                s.Touch(e);
                s.List("Expenses").Add(e);
                return e.S("ExternalId");
            }
        }

        protected static JObject ServerExpense(string externalId)
        {
            lock (Store.Gate)
            {
                // First throws if no expense has this id.
                return Store.List("Expenses").First(e => e.S("ExternalId") == externalId);
            }
        }

        protected static async Task<JObject> ServerReport(string name)
        {
            JObject report = null;
            // The assignment inside the condition keeps the match. WaitForServer evaluates the
            // condition under Store.Gate.
            await WaitForServer(() => (report = Store.List("Reports").FirstOrDefault(r => r.S("Name") == name && !r.B("IsRemoved"))) != null);
            return report;
        }

        protected static async Task WaitForServer(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                lock (Store.Gate)
                {
                    if (condition())
                    {
                        return;
                    }
                }
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("The server did not reach the expected state.");
                }
                // Polls every 50 ms. The lock is released between checks so the server can change
                // the Store.
                await Task.Delay(50);
            }
        }

        /// <summary>Records the toasts the Android stand-in prints, passing everything on.</summary>
        protected sealed class ToastWriter : TextWriter
        {
            /// <summary>
            /// Guarded by its own lock because lines may be written from other threads.
            /// </summary>
            private readonly List<string> _shown = new List<string>();

            public ToastWriter(TextWriter inner) => Inner = inner;

            public TextWriter Inner { get; }

            public List<string> Shown
            {
                get
                {
                    lock (_shown)
                    {
                        // Returns a copy, so callers can enumerate it while new toasts arrive.
                        return _shown.ToList();
                    }
                }
            }

            public override Encoding Encoding => Inner.Encoding;

            /// <summary>
            /// Single characters pass straight through. Only lines given whole to WriteLine(string)
            /// are inspected.
            /// </summary>
            public override void Write(char value) => Inner.Write(value);

            public override void WriteLine(string value)
            {
                // For "I/Toast: Saved", "Saved" is recorded. Every line, toast or not, is still
                // forwarded to the inner writer.
                if (value != null && value.StartsWith("I/Toast: "))
                {
                    lock (_shown)
                    {
                        _shown.Add(value.Substring("I/Toast: ".Length));
                    }
                }
                Inner.WriteLine(value);
            }
        }
    }
}
