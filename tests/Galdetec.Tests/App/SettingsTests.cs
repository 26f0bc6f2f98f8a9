/*
 * Drives the settings screen of the running app through its view model and checks what reaches the
 * server's Store. Each test signs in and opens the configuration page from the side menu. It then
 * sets properties or executes commands on the UI thread through OnUi, and polls with WaitUntil
 * because the app answers asynchronously. Reads of the server's lists always take the Store.Gate
 * lock. Tests that turn network access or the device locale off or to another value put it back in
 * finally, so the next test starts online and in English.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Enum;
using Galdetec.App.Pages;
using Android.Runtime;
using Newtonsoft.Json.Linq;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    public class SettingsTests : System.IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets its own harness,
        /// and xUnit disposes it through Dispose.
        /// </summary>
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Resolved from the static AppHarness.Server rather than from the harness instance, so
        /// every test in the class sees the same Store object.
        /// </summary>
        private Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private async Task SignIn()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
        }

        /// <summary>
        /// The menu view model is the BindingContext of the MasterDetailPage's Master, so MainPage
        /// must already be that page before the command runs. That is why the wait for
        /// SavedExpensesPage comes first. The configuration view model is read on the UI thread and
        /// returned for the test to drive.
        /// </summary>
        private async Task<ConfigurationViewModel> OpenSettings()
        {
            await SignIn();
            await _app.WaitForPage<SavedExpensesPage>();
            // OnUi is given a value-returning lambda here, so the block ends with return true only
            // to fit that shape.
            _app.OnUi(() => { ((MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext).ConfigurationCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<ConfigurationPage>();
            return _app.OnUi(() => (ConfigurationViewModel)page.BindingContext);
        }

        private bool DeviceRegistered()
        {
            // The server's Devices list is matched against Settings.FireBaseKey, the key the app
            // holds now, and against _Owner 1.
            lock (Store.Gate)
            {
                return Store.List("Devices").Any(d => d.S("deviceId") == Settings.FireBaseKey && d.I("_Owner") == 1);
            }
        }

        [Fact]
        public async Task NotificationsSwitchRegistersAndUnregistersTheDevice()
        {
            var settings = await OpenSettings();
            // Waiting for the registration to disappear before switching back on keeps the second
            // wait from passing on the registration made at sign-in.
            _app.OnUi(() => settings.IsNotificationEnabled = false);
            await _app.WaitUntil(() => !DeviceRegistered());
            _app.OnUi(() => settings.IsNotificationEnabled = true);
            await _app.WaitUntil(() => DeviceRegistered());
            // Re-enabling must also leave the messaging instance subscribed to the maintenance
            // topic.
            Assert.Contains("PUSH_MAINTENANCE", Firebase.Messaging.FirebaseMessaging.Instance.Topics);
        }

        [Fact]
        public async Task CurrencyAndPaymentMethodReachTheServerButNotOffline()
        {
            var settings = await OpenSettings();
            var profiles = _app.Resolve<IProfileManager>();
            _app.OnUi(() => settings.SelectedCurrencyStr = "US Dollar");
            _app.OnUi(() => settings.SelectedPaymentMethodStr = "Tarjeta personal");
            // The chosen names must reach the active profile as ids 2 and 4. Waiting on the
            // profile first means the save has finished before the server's user 1 is compared.
            await _app.WaitUntil(() => profiles.GetActiveProfile().CurrencyId == 2 && profiles.GetActiveProfile().PaymentTypeId == 4);
            Assert.Equal((2, 4), (Store.User(1).I("CurrencyId"), Store.User(1).I("PaymentTypeId")));

            // Offline the change must be refused: the picker snaps back to the previous name, a
            // check-network toast is shown, and the server keeps currency 2.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                _app.OnUi(() => settings.SelectedCurrencyStr = "Pound Sterling");
                Assert.Equal("US Dollar", settings.SelectedCurrencyStr);
                // Only the most recent toast call is compared, so toasts shown earlier in the
                // session do not affect the result. The expected text comes from the localized
                // literal.
                Assert.Equal("Toast.show " + LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), RecordedCalls.Snapshot().Last(c => c.StartsWith("Toast.show")));
                Assert.Equal(2, Store.User(1).I("CurrencyId"));
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public async Task ResynchronizingAllDownloadsEverythingAgain()
        {
            var settings = await OpenSettings();
            var currencies = _app.Resolve<ICurrencyRepository>();
            // Select(x => true) matches every currency, and ToList takes the whole set before any
            // Delete runs.
            foreach (var currency in currencies.Select(x => true).ToList())
            {
                currencies.Delete(currency);
            }
            // The task is taken before the command runs, and the confirmation dialog is tapped
            // before awaiting it, because the resynchronization waits on that dialog.
            var resynchronized = _app.ThroughFirstSynchronization(() => settings.ResyncAllCommand.Execute(null));
            await _app.TapDialog();
            await resynchronized;
            // After every local currency was deleted, three that are not removed must come back
            // for profile 101.
            Assert.Equal(3, currencies.Count(x => !x.IsRemoved && x.IdProfile == 101));
        }

        [Fact]
        public async Task ADeviceLanguageChangeReloadsTheLiterals()
        {
            await OpenSettings();
            Assert.Equal("Name", LiteralsHelper.GetLiteral("NewReportPage_Name"));
            // Locale.Default is process-wide, so it is reset to en-US in finally even if a wait
            // fails.
            Java.Util.Locale.Default = new Java.Util.Locale("es");
            try
            {
                // Going to the background and back is what makes the app pick up the new locale.
                // The literal is polled because the reload is asynchronous, and the saved-expenses
                // page must show again afterwards.
                Android.App.ActivityHost.MoveToBackground();
                Android.App.ActivityHost.MoveToForeground();
                await _app.WaitUntil(() => LiteralsHelper.GetLiteral("NewReportPage_Name") == "Nombre");
                await _app.WaitForPage<SavedExpensesPage>();
            }
            finally
            {
                Java.Util.Locale.Default = new Java.Util.Locale("en", "US");
            }
        }
    
        private JObject LastTicket()
        {
            lock (Store.Gate)
            {
                // Gives null until owner 1 has a ticket, which the first check of the ticket test
                // relies on.
                return Store.List("Tickets").LastOrDefault(t => t.I("_Owner") == 1);
            }
        }

        [Fact]
        public async Task AProblemAndFeedbackReachTheServerAndAHappyFaceOpensTheStore()
        {
            var settings = await OpenSettings();
            // Comments without a subject must be rejected with the no-title toast and must not
            // create a ticket.
            _app.OnUi(() => { settings.ReportAProblemCommand.Execute(null); settings.Comments = "Receipts: taxi & hotel stay pending #2"; settings.SendProblemCommand.Execute(null); return true; });
            await _app.WaitUntil(() => RecordedCalls.Snapshot().Contains("Toast.show " + LiteralsHelper.GetLiteral("ReportProblemPage_ProblemWithoutTitle")));
            Assert.Null(LastTicket());

            // The same send with a subject goes through, and the SubmitProblem modal marks the end
            // of the send.
            _app.OnUi(() => { settings.Subject = "Wrong total"; settings.SendProblemCommand.Execute(null); return true; });
            await _app.WaitUntil(() => Equals(settings.ModalType, FloatingModalTypeEnum.SubmitProblem));
            Assert.Equal(("Ticket", "Wrong total", "employee@galdetec.test"), (LastTicket().S("Kind"), LastTicket().S("subject"), LastTicket().S("email")));
            // "&" and "#" reach the server inside the value, with the lines the app appends and the source.
            Assert.StartsWith("Receipts: taxi & hotel stay pending #2\nOS: ", LastTicket().S("comments"));
            Assert.Equal("V4", LastTicket().S("source"));

            // Feedback path: choosing bad feedback and sending must store a Feedback record
            // carrying badFeedback along with the subject.
            _app.OnUi(() => { settings.ReportFeedbackCommand.Execute(null); settings.SubmitBadFeedbackCommand.Execute(null); settings.Subject = "Slow & #3"; settings.Comments = "Too slow"; settings.SendProblemCommand.Execute(null); return true; });
            await _app.WaitUntil(() => LastTicket()?.S("Kind") == "Feedback");
            Assert.Equal(("Slow & #3", "badFeedback"), (LastTicket().S("subject"), LastTicket().S("feedback")));

            // A feedback begun and left for a problem report: that is a ticket.
            _app.OnUi(() => { settings.ReportFeedbackCommand.Execute(null); settings.SubmitBadFeedbackCommand.Execute(null); settings.ReportAProblemCommand.Execute(null); settings.Subject = "Missing receipt"; settings.Comments = "Lost"; settings.SendProblemCommand.Execute(null); return true; });
            await _app.WaitUntil(() => LastTicket()?.S("subject") == "Missing receipt");
            Assert.Equal("Ticket", LastTicket().S("Kind"));

            // Good feedback followed by OpenStoreCommand must start an activity whose intent
            // carries the store details URI.
            _app.OnUi(() => { settings.SubmitGoodFeedbackCommand.Execute(null); settings.OpenStoreCommand.Execute(null); return true; });
            Assert.Contains(RecordedCalls.Snapshot(), c => c.StartsWith("startActivity") && c.Contains("market://details?id="));
        }

        [Fact]
        public async Task CompanyInformationComesFromTheServerButNotOffline()
        {
            // Company information is reached from the menu, not from settings, so the test only
            // signs in.
            await SignIn();
            var menu = _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);
            _app.OnUi(() => { menu.CustomCompanyInternalInformationCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<CustomCompanyInternalInformationPage>();
            var info = _app.OnUi(() => (CustomCompanyInternalInformationViewModel)page.BindingContext);
            // HTMLSource is filled once the server answers, so it is polled before the web view's
            // HTML is read.
            await _app.WaitUntil(() => info.HTMLSource != null);
            Assert.StartsWith("Expense reports close on the 5th", _app.OnUi(() => ((HtmlWebViewSource)page.FindByName<WebView>("_webView").Source).Html));

            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                // A newly resolved view model created offline must report no network and load no
                // HTML.
                info = _app.OnUi(() => _app.Resolve<CustomCompanyInternalInformationViewModel>());
                Assert.False(info.NetworkAvailable);
                Assert.Null(info.HTMLSource);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }
    }
}
