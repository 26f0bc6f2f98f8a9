/*
 * Drives the app through the harness to exercise advances: a request rejected first for a zero
 * amount and then for exceeding the profile maximum, an advance saved offline that reaches the
 * server only after it is edited, and approved advances linked to a report. Each test signs in,
 * navigates with the menu view model's commands, and waits for pages or for server state. UI
 * objects are only touched inside _app.OnUi. Server records in the shared Store are seeded or read
 * only under Store.Gate. Effects on either side are polled with WaitUntil because synchronization
 * runs asynchronously.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Runtime;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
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
    /// The employee requests an advance, and tracks the advances the approver decided.
    /// </summary>
    public class AdvanceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test and then calls Dispose, so each
        /// test gets its own harness.
        /// </summary>
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Signs in; in a fresh process the app has no texts in memory, so it fetches them again and
        /// returns to its start page when they arrive (ResourceManager), which may land just after
        /// the first synchronization: wait for that before tapping.
        /// </summary>
        private async Task SignIn(string user, string password)
        {
            // This is read before signing in, because signing in fills the dictionary. Only when
            // it started empty does the test expect the extra return to the start page.
            var noTexts = !Galdetec.App.Resources.Resources.Dictionary.Any();
            await _app.SignInAndSynchronize(user, password);
            // Remembers the page shown after the first synchronization, so the wait below can tell
            // when the app replaces it.
            var main = _app.OnUi(() => _app.App.MainPage);
            if (noTexts)
            {
                // The timeout is swallowed. If the texts arrived before the page was captured, the
                // page never changes again, and the test simply goes on once the wait runs out.
                try
                {
                    await _app.WaitUntil(() => _app.App.MainPage != main, 10);
                }
                catch (TimeoutException)
                {
                }
            }
        }

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        [Fact]
        public async Task RequestAnAdvanceAfterAZeroAmount()
        {
            await SignIn("employee@galdetec.test", "employee");
            Execute(Menu.AdvancesListCommand);
            var list = (SavedAdvanceViewModel)(await _app.WaitForPage<SavedAdvancePage>()).BindingContext;
            Execute(list.NewAdvanceCommand);
            var page = await _app.WaitForPage<NewAdvancePage>();
            var vm = (NewAdvanceViewModel)page.BindingContext;
            // Guid "N" gives 32 hex digits, and the first six make the name unique. That lets
            // ServerAdvance find this test's advance among others in the shared store.
            var name = "Trip " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The lambda returns true only because OnUi takes a function that has a result.
            _app.OnUi(() => { vm.AdvanceData.Name = name; vm.AmountStr = "0"; return true; });

            // Harmless mistake: a zero amount.
            Execute(vm.SaveCommand);
            // Waiting on the validation flag makes sure the save has run, so the toast is already
            // recorded when the snapshot is taken.
            await _app.WaitUntil(() => vm.TotalAmountEmptyRequired);
            Assert.Contains("Toast.show " + Literal("ManualExpensePage_RequiredEmptyFields"), RecordedCalls.Snapshot());

            // Above the profile's maximum (3000): the notice blocks the request whatever is answered.
            _app.OnUi(() => { vm.AmountStr = "3500"; vm.SaveCommand.Execute(null); return true; });
            // TapDialog answers the dialog and returns it. The title is matched by prefix because
            // the notice may carry more text after the literal.
            Assert.StartsWith(Literal("Advances_AmountGreaterThanMaxTitle"), (await _app.TapDialog()).Title);
            // Still on NewAdvancePage whichever button was tapped, which shows the request was not
            // sent.
            Assert.IsType<NewAdvancePage>(_app.CurrentPage);

            _app.OnUi(() => { vm.AmountStr = "150"; vm.SaveCommand.Execute(null); return true; });
            // Answering the confirmation sends the request. The list page comes back first, and
            // the server copy appears later.
            Assert.Equal(Literal("Advances_SendAdvanceConfirmationTitle"), (await _app.TapDialog()).Title);
            await _app.WaitForPage<SavedAdvancePage>();
            await _app.WaitUntil(() => ServerAdvance(name) != null);
            // statusId 1 is the requested state, the same code SeedAdvance uses.
            Assert.Equal(1, ServerAdvance(name).Value<int>("statusId"));
            Assert.Equal(150m, ServerAdvance(name).Value<decimal>("totalAmount"));
            // The profile id is read on the UI thread. Then the local list is polled until the
            // synchronized advance shows status 1.
            var profile = _app.OnUi(() => _app.Resolve<IProfileManager>().GetActiveProfile().IdProfile);
            await _app.WaitUntil(() => _app.Resolve<IAdvanceManager>().GetActiveAdvances(profile).Any(a => a.Name == name && a.StatusId == 1));
        }

        [Fact]
        public async Task AnAdvanceSavedOfflineOpensInItsFormAndIsSentEdited()
        {
            await SignIn("employee@galdetec.test", "employee");
            Execute(Menu.AdvancesListCommand);
            var listPage = await _app.WaitForPage<SavedAdvancePage>();
            var list = (SavedAdvanceViewModel)listPage.BindingContext;
            var name = "Offline " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Shared by the creation and the edit. It fills the same name and a new amount on
            // whichever NewAdvancePage is open, saves, answers the confirmation and waits for the
            // list. The second call waiting for NewAdvancePage is what proves that tapping the
            // offline advance reopens its form.
            async Task Save(string amount)
            {
                var vm = (NewAdvanceViewModel)(await _app.WaitForPage<NewAdvancePage>()).BindingContext;
                _app.OnUi(() => { vm.AdvanceData.Name = name; vm.AmountStr = amount; vm.SaveCommand.Execute(null); return true; });
                await _app.TapDialog();
                await _app.WaitForPage<SavedAdvancePage>();
            }
            // Connectivity is static, so the finally block restores Internet access even if an
            // assertion fails; otherwise later tests would run offline.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                Execute(list.NewAdvanceCommand);
                await Save("120");
                // Comparing the null-conditional result with true treats a list that has not
                // loaded yet as not done.
                await _app.WaitUntil(() => list.ActiveAdvancesData?.Any(a => a.Name == name) == true);
                // Selecting the row in the list view is how the page opens an advance.
                _app.OnUi(() => listPage.FindByName<ListView>("ActiveAdvancesListView").SelectedItem = list.ActiveAdvancesData.First(a => a.Name == name));
                await Save("130");
                // Nothing may reach the server while offline, neither the creation nor the edit.
                Assert.Null(ServerAdvance(name));
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
            // Once back online the app sends on its own. The server must end with the edited 130,
            // not the first 120.
            await _app.WaitUntil(() => ServerAdvance(name)?.Value<decimal>("totalAmount") == 130m);
        }

        [Fact]
        public async Task AttachACurrentAdvanceToAReportButNotARequestedOne()
        {
            // Seeded before signing in, so the first synchronization brings the report and all
            // three advances down.
            var report = SeedReport("Trip report");
            SeedAdvance("Requested advance", 1);
            SeedAdvance("Current advance", 2);
            SeedAdvance("Liquidated advance", 4);
            await SignIn("employee@galdetec.test", "employee");
            Execute(Menu.AdvancesListCommand);
            var page = await _app.WaitForPage<SavedAdvancePage>();
            var list = (SavedAdvanceViewModel)page.BindingContext;
            // Only the requested (1) and current (2) advances are active; the liquidated one is
            // listed under the other tab. Counting names ending in " advance" gives 2 and ignores
            // advances left by other tests.
            await _app.WaitUntil(() => list.ActiveAdvancesData != null && list.ActiveAdvancesData.Count(a => a.Name.EndsWith(" advance")) == 2);
            // The filter command takes the tab as a string: "2" shows liquidated advances and "1"
            // shows active ones.
            _app.OnUi(() => { list.ChangeFilterCommand.Execute("2"); return true; });
            Assert.True(_app.OnUi(() => list.ActiveLiquidatedAdvancesTab && !list.ActiveActiveAdvancesTab));
            Assert.Equal(new[] { "Liquidated advance" }, _app.OnUi(() => list.LiquidatedAdvancesData.Select(a => a.Name).ToList()));
            _app.OnUi(() => { list.ChangeFilterCommand.Execute("1"); return true; });

            // Harmless mistake: attaching an advance that is not approved.
            var detail = await OpenAdvance(page, "Requested advance");
            // A requested, not yet approved advance cannot be attached, so a dialog refuses it and
            // nothing changes on the server.
            _app.OnUi(() => { detail.AttachAdvanceToReportCommand.Execute(null); return true; });
            Assert.Equal(Literal("AdvanceDetailPage_TitleCanNotAttachAdvanceToReport"), (await _app.TapDialog()).Title);
            // Pops back to the list because OpenAdvance selects the advance from the list page.
            await _app.OnUiAsync(() => _app.CurrentPage.Navigation.PopAsync());

            detail = await OpenAdvance(page, "Current advance");
            Assert.True(_app.OnUi(() => detail.CanAttachAdvanceToReport));
            // The report is chosen by its name.
            _app.OnUi(() => detail.SelectedReport = "Trip report");
            Execute(detail.SaveCommand);
            // Value<int?> is null until the server advance is linked. The wait ends when the link
            // holds the seeded report's id.
            await _app.WaitUntil(() => ServerAdvance("Current advance").Value<int?>("reportId") == report);
            Assert.Null(ServerAdvance("Requested advance").Value<int?>("reportId"));

            // The report's liquidation resume: nothing spent, so the whole advance is to be returned.
            Execute(Menu.SavedReportsCommand);
            var reportsPage = await _app.WaitForPage<SavedReportPage>();
            var reports = (SavedReportViewModel)reportsPage.BindingContext;
            Execute(reports.RefreshCommand);
            var profile = _app.OnUi(() => _app.Resolve<IProfileManager>().GetActiveProfile().IdProfile);
            // Both must hold before tapping: the local liquidation row for this report and
            // profile, and the report's entry in the refreshed list.
            await _app.WaitUntil(() => _app.Resolve<IAdvanceManager>().GetReportLiquidationBy(l => l.ReportId == report && l.IdProfile == profile).Any()
                && reports.MenuItemReportsData.Any(r => r.Report.ExternalId == report));
            _app.OnUi(() => reportsPage.FindByName<ListView>("ReportsListView").SelectedItem = reports.MenuItemReportsData.First(r => r.Report.ExternalId == report));
            var reportVm = (ReportViewModel)(await _app.WaitForPage<ReportPage>()).BindingContext;
            await _app.WaitUntil(() => reportVm.HasAdvance);
            Execute(reportVm.NavigateToAdvanceResumeCommand);
            var resume = (AdvanceResumeViewModel)(await _app.WaitForPage<AdvanceResumePage>()).BindingContext;
            var rows = _app.OnUi(() => resume.AdvanceResumeList.Select(r => (r.LeftString, r.RightString?.Trim())).ToList());
            // The advance is 200 and the report has no expenses, so 200 - 0 = 200.00 is to be
            // returned. It is followed by user 1's currency code. RightString was trimmed above,
            // so padding does not matter.
            Assert.Contains((Literal("AdvanceResumePage_ToReturn"), "200.00 " + CurrencyCode()), rows);
            Assert.Contains(rows, r => r.LeftString == "Current advance");
        }

        private static string CurrencyCode()
        {
            lock (Store.Gate)
            {
                // User 1 is the employee the tests sign in as.
                return Store.Currency(Store.User(1)).Value<string>("code");
            }
        }

        /// <summary>Taps the advance in the active list.</summary>
        private async Task<AdvanceDetailViewModel> OpenAdvance(SavedAdvancePage page, string name)
        {
            await _app.WaitForPage<SavedAdvancePage>();
            _app.OnUi(() => page.FindByName<ListView>("ActiveAdvancesListView").SelectedItem = ((SavedAdvanceViewModel)page.BindingContext).ActiveAdvancesData.First(a => a.Name == name));
            var vm = (AdvanceDetailViewModel)(await _app.WaitForPage<AdvanceDetailPage>()).BindingContext;
            Assert.Equal(name, _app.OnUi(() => vm.AdvanceData.Name));
            return vm;
        }

        private static int SeedReport(string name)
        {
            lock (Store.Gate)
            {
                var id = Store.NewId();
                Store.List("Reports").Add(Store.Touch(new JObject
                {
                    ["ExternalId"] = id, ["_Owner"] = 1, ["Name"] = name, ["State"] = 1, ["WorkflowId"] = 1, ["Date"] = DateTime.UtcNow.Date, ["IsRemoved"] = false
                }));
                return id;
            }
        }

        /// <summary>The employee's advance as the stand-in server holds it once requested (1), approved (2) or liquidated (4).</summary>
        private static void SeedAdvance(string name, int status)
        {
            lock (Store.Gate)
            {
                var s = Store;
                var id = s.NewId();
                var cur = s.Currency(s.User(1), null);
                // Source and target get separate deep copies of the same 200 amount that serves as
                // the base.
                var money = new JObject { ["currencyId"] = cur.Value<int>("id"), ["amount"] = 200m };
                // Both id fields and advanceDetailId reuse the one new id, and ownership goes to
                // user 1, the signed-in employee.
                s.List("Advances").Add(s.Touch(new JObject
                {
                    ["advanceId"] = id, ["externalId"] = id.ToString(), ["advanceDetailId"] = id, ["userId"] = 1, ["_Owner"] = 1, ["requestDate"] = s.Now(),
                    ["IsRemoved"] = false, ["name"] = name, ["totalAmount"] = 200m, ["currencyId"] = cur.Value<int>("id"), ["sign"] = cur.Value<string>("sign"),
                    ["decimalNumbers"] = cur.Value<int>("decimalNumbers"), ["amountStr"] = "200,00", ["statusId"] = status, ["workflowId"] = 2,
                    ["dynamicFieldValues"] = new JArray(),
                    ["currencies"] = new JArray(new JObject
                    {
                        ["advanceForeignExchangeId"] = s.NewId(), ["active"] = true, ["exchangeRate"] = 1, ["base"] = money, ["source"] = money.DeepClone(), ["target"] = money.DeepClone()
                    })
                }));
            }
        }

        private static JObject ServerAdvance(string name)
        {
            lock (Store.Gate)
            {
                // FirstOrDefault returns null when no advance has that name, which the offline
                // test relies on.
                return Store.List("Advances").FirstOrDefault(a => a.Value<string>("name") == name);
            }
        }

        /// <summary>
        /// The menu view model is the BindingContext of the master page. The cast only holds once
        /// sign-in has made a MasterDetailPage the main page.
        /// </summary>
        private MenuViewModel Menu => _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);

        private void Execute(ICommand command) => _app.OnUi(() => { command.Execute(null); return true; });

        /// <summary>
        /// The literal is resolved inside the app in its current language, so assertions compare
        /// against the exact text shown.
        /// </summary>
        private string Literal(string key) => _app.OnUi(() => LiteralsHelper.GetLiteral(key));
    }
}
