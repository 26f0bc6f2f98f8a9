/*
 * Runs the whole app through AppHarness to check what it shows at launch and how it handles a
 * session. StartTests follows the launch screens: onboarding, login, the menu, and the
 * rooted-device and maintenance pages. It simulates a new process with Relaunch, which destroys
 * the activities and ends and restarts the harness process while the stored data stays.
 * SessionTests calls the app's HTTP services against the server's Store for sign-in, first
 * synchronization, report approval, licence acceptance and token renewal, and reads the Store
 * under Store.Gate. Device tags, network access, remote configuration values and token lifetime
 * are set back in finally blocks.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using Android.Runtime;
using Firebase.Messaging;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using Galdetec.App.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.Service.Http.Interfaces;
using Galdetec.StandIn;
using Microsoft.AppCenter.Analytics;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Plugin.FirebaseRemoteConfig;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// What the app shows when it starts, and the pages that take over the screen.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public async Task OnboardingOnceThenLoginThenTheMenuOnceSynchronized()
        {
            // Onboarding appears on the first launch only; after a relaunch the login page is
            // expected. Once the user is signed in and synchronized, a relaunch goes straight to
            // the menu with SavedExpensesPage as the current page.
            await _app.WaitForPage<OnBoardingPage>();
            await Relaunch();
            await _app.WaitForPage<IdentityLoginPage>();

            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            await Relaunch();

            await _app.WaitUntil(() => _app.App.MainPage is MasterDetailPage menu && menu.Master is MenuPage && _app.CurrentPage is SavedExpensesPage);
        }

        [Fact]
        public async Task OnboardingShowsThreeSlidesAndLoginAndSkipOpenLogin()
        {
            var onboarding = await _app.WaitForPage<OnBoardingPage>();
            // The onboarding view model must hold exactly three slides.
            Assert.Equal(3, ((OnBoardingViewModel)onboarding.BindingContext).Pages.Count());

            // The buttons are collected once on the UI thread from the logical tree and reused
            // after popping back, so the onboarding page returned to must be the same instance.
            var buttons = _app.OnUi(() => Descendants(onboarding).OfType<Button>().ToList());
            // Single fails unless there is exactly one button besides skip. That button must push
            // the login page, and popping it returns to onboarding.
            Tap(buttons.Single(b => b.StyleId != "btnSkipPresentation").Command);
            await _app.WaitForPage<IdentityLoginPage>();
            await _app.OnUiAsync(() => onboarding.Navigation.PopAsync());
            await _app.WaitForPage<OnBoardingPage>();

            // Skipping must also open login and store ShowTutorial as false in secure storage.
            Tap(buttons.Single(b => b.StyleId == "btnSkipPresentation").Command);

            await _app.WaitForPage<IdentityLoginPage>();
            Assert.False(_app.Resolve<ISecureManager>().Get<bool>("ShowTutorial"));
        }

        [Fact]
        public async Task ARootedDeviceSignsTheUserOutAndReportsItOnce()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            // The analytics count is taken before the device looks rooted, so only events from
            // this test are measured.
            var reported = RootedEvents();
            try
            {
                // With test-keys in Build.Tags the relaunched app must show RootedDevicePage and
                // clear the active profile. Tags are reset to release-keys in finally.
                Android.OS.Build.Tags = "test-keys";
                await Relaunch();
                await _app.WaitForPage<RootedDevicePage>();
                Assert.Null(_app.Resolve<IProfileManager>().GetActiveProfile());

                await Relaunch();
                await _app.WaitForPage<RootedDevicePage>();
                // After two rooted launches the count rises by one in total, so the second launch
                // must not report again.
                Assert.Equal(reported + 1, RootedEvents());
            }
            finally
            {
                Android.OS.Build.Tags = "release-keys";
            }
        }

        [Fact]
        public async Task MaintenancePushesShowAndLeaveTheMaintenancePage()
        {
            await _app.WaitForPage<OnBoardingPage>();
            // Before sign-in a maintenance push must leave onboarding in place. The fixed delay
            // gives the push time to act before asserting that nothing changed.
            await Push(true);
            await Task.Delay(500);
            Assert.IsType<OnBoardingPage>(_app.CurrentPage);

            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            // Once signed in, a true push must show MaintenancePage and a false push must return
            // to saved expenses.
            await Push(true);
            await _app.WaitForPage<MaintenancePage>();
            await Push(false);
            await _app.WaitForPage<SavedExpensesPage>();

            // On resume the maintenance page asks the remote configuration again.
            await Push(true);
            await _app.WaitForPage<MaintenancePage>();
            // The remote value is set to false and the app is resumed, so the maintenance page
            // must give way. The key is removed in finally so other tests read no override.
            CrossFirebaseRemoteConfig.ServerValues["Galdetec_Maintenance_PRO"] = "false";
            try
            {
                ActivityHost.MoveToBackground();
                ActivityHost.MoveToForeground();
                await _app.WaitForPage<SavedExpensesPage>();
            }
            finally
            {
                CrossFirebaseRemoteConfig.ServerValues.Remove("Galdetec_Maintenance_PRO");
            }
        }

        /// <summary>
        /// Counts analytics events whose name starts with the rooted-device text.
        /// </summary>
        private static int RootedEvents() => Analytics.Events.Count(e => e.StartsWith("This devices is rooted"));

        /// <summary>
        /// Delivers a data message as the messaging service would receive it. For true, the
        /// maintenance key holds the JSON {"value":true}.
        /// </summary>
        private static Task Push(bool value) =>
            FirebaseMessagingService.Deliver(new RemoteMessage.Builder("app").AddData("Galdetec_Maintenance_PRO", "{\"value\":" + (value ? "true" : "false") + "}").Build());

        /// <summary>
        /// The app is closed and started again from the launcher with the same data, in a new process.
        /// </summary>
        private async Task Relaunch()
        {
            // The device is stopped and the activities destroyed before the process ends, so
            // nothing from the old run is still live when StartProcess begins the new one.
            AndroidDevice.Stop();
            CloseApp();
            _app.EndProcess();
            // VersionTracking keeps _trackedFile in a private static field. Setting it to null by
            // reflection makes the new process start without the previous process's value.
            typeof(Xamarin.Essentials.VersionTracking).GetField("_trackedFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            _app.StartProcess();
            await Task.Yield();
        }

        /// <summary>
        /// The user closes the app: its activities are destroyed, so its pages disappear.
        /// </summary>
        private static void CloseApp()
        {
            // Activities are destroyed newest first by reversing the list.
            foreach (var activity in ActivityHost.Activities.Reverse())
            {
                ActivityHost.Destroy(activity);
            }
            // Waits up to 30 seconds for the main looper to go idle, so the destruction callbacks
            // have run before the process ends.
            Android.OS.Looper.MainLooper.WaitForIdle(TimeSpan.FromSeconds(30));
        }

        private void Tap(ICommand command) => _app.OnUi(() => { command.Execute(null); return true; });

        /// <summary>
        /// Depth-first pre-order walk of the logical tree that leaves out the element it starts
        /// from.
        /// </summary>
        internal static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    /// <summary>
    /// The stand-in server's calls through the app's HTTP services as the app registers them:
    /// sign-in, first synchronization, licence, log out, token renewal.
    /// </summary>
    public class SessionTests : IDisposable
    {
        private const string Employee = "employee@galdetec.test";
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        [Fact]
        public async Task SignInStoresTheSessionAfterAWrongPasswordIsRefused()
        {
            await _app.WaitForPage<OnBoardingPage>();
            // Replacing MainPage with a navigation page built by the view factory reaches login
            // without passing through onboarding.
            _app.OnUi(() => { _app.App.MainPage = new NavigationPage(_app.Resolve<Galdetec.App.Core.Views.IViewFactory>().CreatePage<IdentityLoginViewModel>()); return true; });
            var login = await _app.WaitForPage<IdentityLoginPage>();
            var model = (IdentityLoginViewModel)login.BindingContext;
            // The web view loaded the authorize page; over http its certificate pin fails.
            await _app.WaitUntil(() => !model.IsValidCertificate);
            Assert.Equal(FloatingModalTypeEnum.InvalidCertificate, model.ModalType);

            // A wrong password must give null, store no profile and leave the same login page
            // current.
            Assert.Null(await _app.SignIn(Employee, "wrong"));
            Assert.Null(_app.Resolve<IProfileManager>().GetActiveProfile());
            Assert.Same(login, _app.CurrentPage);

            var shown = new List<Page>();
            // The handler is attached before the correct sign-in so it catches
            // FirstSynchronizationPage, which is only shown in passing.
            _app.App.PageAppearing += (sender, page) => shown.Add(page);
            Assert.NotNull(await _app.SignIn(Employee, "employee"));
            await _app.WaitUntil(() => _app.App.MainPage is MasterDetailPage, 60);

            var secure = _app.Resolve<ISecureManager>();
            // After sign-in the session token and its duration must be in secure storage, and the
            // server must hold a device record for owner 1.
            Assert.False(string.IsNullOrEmpty(secure.Get<string>("logedcaptiotoken")));
            Assert.True(secure.Contains("IxnezoSessionDuration"));
            Assert.Equal(Employee, _app.Resolve<IProfileManager>().GetActiveProfile().UserLogin);
            Assert.Contains(shown, p => p is FirstSynchronizationPage);
            lock (Store.Gate)
            {
                Assert.Contains(Store.List("Devices"), d => d.I("_Owner") == 1);
            }
        }

        [Fact]
        public async Task FirstSynchronizationStoresEveryMasterAndTheUsersData()
        {
            await _app.SignInAndSynchronize(Employee, "employee");

            var db = _app.Resolve<IDatabase>().Connection;
            var masters = (JObject)Store.Seed["Masters"];
            foreach (var table in new[] { "Currency", "Category", "PaymentType", "Project", "MileageGroup", "Route", "Workflow", "ReportRule", "CustomVATRate", "DynamicFieldItem" })
            {
                // The table name is put on both sides so a failing comparison shows which table
                // differs. For example, a Currency seed of three rows expects "Currency 3" from
                // the local count.
                Assert.Equal(table + " " + ((JArray)masters[table]).Count, table + " " + db.ExecuteScalar<int>($"select count(*) from {table}"));
            }
            foreach (var table in new[] { "PerDiemPolicy", "Resource", "StyleProperty", "ExpenseDynamicField", "ImpersonatedUser", "Profile" })
            {
                // These tables have no seed count to compare with, so they only have to be
                // non-empty, and the table name is the failure message.
                Assert.True(db.ExecuteScalar<int>($"select count(*) from {table}") > 0, table);
            }
            List<string> expenses;
            // Mileage expenses come down to a table of their own.
            lock (Store.Gate)
            {
                // Owner 1's expenses that are not removed and whose ExpenseTypeId is not 5, sorted
                // by ExternalId, must equal the local Expense ids exactly.
                expenses = Store.List("Expenses").Where(e => e.I("_Owner") == 1 && !e.B("IsRemoved") && e.I("ExpenseTypeId") != 5).Select(e => e.S("ExternalId")).OrderBy(id => id).ToList();
            }
            Assert.Equal(expenses, db.QueryScalars<string>("select ExternalId from Expense").OrderBy(id => id));
        }

        [Fact]
        public async Task AReportSentForApprovalReachesTheApproversFirstSynchronizationAfterLogOut()
        {
            await _app.SignInAndSynchronize(Employee, "employee");
            // The expense, the report and the approval request go through the services directly,
            // not through pages.
            var reports = _app.Resolve<IReportService>();
            var posted = await PostExpense();
            var report = await reports.PostReport<PostReportResponse>(new Report { Name = "Trip " + posted, ExpensesToAdd = new List<string> { posted } });
            Assert.True((await reports.PutRequestApproveReport<BaseApiResponse>(new PutSendReport { ExternalId = report.Data.ExternalId })).Succeeded);

            string deviceId;
            lock (Store.Gate)
            {
                // The device id is read before logging out because log out must delete that record
                // on the server.
                deviceId = Store.List("Devices").Last(d => d.I("_Owner") == 1).S("deviceId");
            }
            var settings = _app.OnUi(() => _app.Resolve<ConfigurationViewModel>());
            _app.OnUi(() => { settings.LogoutCommand.Execute(null); return true; });
            await _app.WaitForPage<IdentityLoginPage>();
            Assert.Null(_app.Resolve<ISecureManager>().Get<string>("logedcaptiotoken"));
            await _app.WaitUntil(() => { lock (Store.Gate) { return !Store.List("Devices").Any(d => d.S("deviceId") == deviceId); } });

            // Signing in as the approver must bring the submitted report into ReportToReview
            // during first synchronization.
            await _app.SignInAndSynchronize("approver@galdetec.test", "approver");
            var db = _app.Resolve<IDatabase>().Connection;
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from ReportToReview where ExternalId = ?", report.Data.ExternalId));
        }

        [Fact]
        public async Task TheLicenceIsAcceptedOnlineOrDeclinedBySigningOut()
        {
            lock (Store.Gate)
            {
                // The colleague's licence is marked not accepted on the server, so signing in as
                // the colleague leads to the licence page.
                Store.Users.Single(u => u.S("UserLogin") == "colleague@galdetec.test")["EULAAccepted"] = false;
            }
            await SignInToLicence();
            // Cancelling the licence must sign out, returning to login with no active profile.
            Tap(((EndUserLicenseAgreementViewModel)_app.CurrentPage.BindingContext).CancelCommand);
            await _app.WaitForPage<IdentityLoginPage>();
            Assert.Null(_app.Resolve<IProfileManager>().GetActiveProfile());

            await SignInToLicence();
            var licence = (EndUserLicenseAgreementViewModel)_app.CurrentPage.BindingContext;
            // Accepting offline must only show the check-network toast. Accepting again online
            // reaches saved expenses and sets EULAAccepted both locally and on the server.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                Tap(licence.AcceptCommand);
                await _app.WaitUntil(() => RecordedCalls.Snapshot().Contains("Toast.show " + Galdetec.App.Resources.AppResources.CommonResources_CheckNetwork));
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
            Tap(licence.AcceptCommand);
            await _app.WaitForPage<SavedExpensesPage>();
            Assert.True(_app.Resolve<IProfileManager>().GetActiveProfile().EULAAccepted);
            lock (Store.Gate)
            {
                Assert.True(Store.Users.Single(u => u.S("UserLogin") == "colleague@galdetec.test").B("EULAAccepted"));
            }
        }

        [Fact]
        public async Task AnExpiredTokenIsRenewedAndTheCallRetriedAndASecondRefusalSignsOut()
        {
            await _app.SignInAndSynchronize(Employee, "employee");
            var secure = _app.Resolve<ISecureManager>();
            var token = secure.Get<string>("logedcaptiotoken");
            lock (Store.Gate)
            {
                // Backdating the current token's expiry by one minute makes the server refuse it.
                // PostExpense must still succeed, so the app has to renew the token and retry,
                // which changes the stored token.
                Store.AccessTokens[token].Expires = DateTime.UtcNow.AddMinutes(-1);
            }

            var posted = await PostExpense();
            Assert.NotEqual(token, secure.Get<string>("logedcaptiotoken"));

            // The posted expense comes back in the next synchronization.
            _app.OnUi(() => { _app.Resolve<ISynchronizer>().Synchronize<Galdetec.App.Data.Entities.Expense>(); return true; });
            await _app.WaitUntil(() => _app.Resolve<IDatabase>().Connection.ExecuteScalar<int>("select count(*) from Expense where ExternalId = ?", posted) == 1);

            var lifetime = Store.TokenLifetimeSeconds;
            try
            {
                lock (Store.Gate)
                {
                    // With a negative lifetime every newly issued token is already expired, and
                    // clearing AccessTokens drops the current one. Renewal then fails as well, and
                    // this second refusal must sign the user out.
                    Store.TokenLifetimeSeconds = -60;
                    Store.AccessTokens.Clear();
                }
                await _app.Resolve<IProfileService>().GetRecoverReportOptions<RecoverReportOptions>();
                await _app.WaitForPage<IdentityLoginPage>();
                Assert.Null(_app.Resolve<IProfileManager>().GetActiveProfile());
            }
            finally
            {
                Store.TokenLifetimeSeconds = lifetime;
            }
        }

        private async Task<string> PostExpense()
        {
            // Posts a minimal expense straight through the service and returns the server's
            // ExternalId, which callers use to find the expense later.
            var result = await _app.Resolve<IExpenseService>().PostExpense<PostExpenseResponse>(new Expense
            {
                Ammount = 12.5m, CurrencyId = 1, CategoryId = 1, PaymentTypeId = 1, Date = DateTime.Today
            });
            Assert.True(result.Succeeded);
            return result.Data.ExternalId;
        }

        private async Task SignInToLicence()
        {
            // Works from either start state: if onboarding is showing, login is forced the same
            // way as in the sign-in test.
            await _app.WaitUntil(() => _app.CurrentPage is IdentityLoginPage || _app.CurrentPage is OnBoardingPage);
            if (_app.CurrentPage is OnBoardingPage)
            {
                _app.OnUi(() => { _app.App.MainPage = new NavigationPage(_app.Resolve<Galdetec.App.Core.Views.IViewFactory>().CreatePage<IdentityLoginViewModel>()); return true; });
            }
            Assert.NotNull(await _app.SignIn("colleague@galdetec.test", "colleague"));
            await _app.WaitForPage<EndUserLicenseAgreementPage>(60);
        }

        private void Tap(ICommand command) => _app.OnUi(() => { command.Execute(null); return true; });
    }
}
