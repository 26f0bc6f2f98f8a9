/*
 * Simulates app lifecycle changes with ActivityHost and checks three things: the native survey
 * call recorded in RecordedCalls, the synchronization that runs on resume but not while offline,
 * and the maintenance check that reads remote config on resume. Each test signs in and changes
 * server data, connectivity or a remote value. It then moves the activity between background and
 * foreground and polls for the effect. Shared static state is restored in finally blocks.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Plugin.FirebaseRemoteConfig;
using Xunit;

namespace Galdetec.Tests.App
{
    public class BackgroundTests : System.IDisposable
    {
        /// <summary>
        /// This is the exact entry RecordedCalls logs for the native survey call; counting it
        /// measures how often the survey started.
        /// </summary>
        private const string Survey = "com/galvemex/androidsdk/Galvemex.survey.()V";

        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        private Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private async Task SignIn()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            await _app.WaitForPage<SavedExpensesPage>();
        }

        [Fact]
        public async Task TheSurveyStartsOnceOnTheExpenseListsFirstAppearance()
        {
            // RecordedCalls also holds calls from earlier tests, so only the increase after this
            // sign-in counts.
            var before = RecordedCalls.Snapshot().Count(c => c == Survey);
            await SignIn();
            // A first sign-in builds the list again once the literals arrive, a new activation.
            await _app.WaitUntil(() => RecordedCalls.Snapshot().Count(c => c == Survey) > before);
            var shown = RecordedCalls.Snapshot().Count(c => c == Survey);
            var calls = RecordedCalls.Snapshot();
            Assert.Contains("com/galvemex/androidsdk/Galvemex.setEndUserEmail.(Ljava/lang/String;)V \"employee@galdetec.test\"", calls);
            // The expected value comes from the active profile, so it matches whatever the server
            // seeded.
            Assert.Contains("com/galvemex/androidsdk/Galvemex.setEndUserCreatedAt.(J)V " + _app.Resolve<IProfileManager>().GetActiveProfile().CreatedAt, calls);
            Assert.Contains("com/galvemex/androidsdk/Galvemex.setLanguageCode.(Ljava/lang/String;)V \"EN\"", calls);

            // Back to the list from the settings, in the same activation.
            var menu = _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);
            _app.OnUi(() => { menu.ConfigurationCommand.Execute(null); return true; });
            var settings = await _app.WaitForPage<ConfigurationPage>();
            await _app.OnUiAsync(() => settings.Navigation.PopAsync());
            await _app.WaitForPage<SavedExpensesPage>();
            // A fixed second gives a late survey call time to be recorded. The count must not
            // change on returning to the list in the same activation.
            await Task.Delay(1000);
            Assert.Equal(shown, RecordedCalls.Snapshot().Count(c => c == Survey));
        }

        [Fact]
        public async Task ResumingSyncsWhatEachTrackerOwnsButNothingOffline()
        {
            await SignIn();
            var notifications = _app.Resolve<INotificationRepository>();
            var expenses = _app.Resolve<IExpenseRepository>();
            var currencies = _app.Resolve<ICurrencyRepository>();
            var currency = new JObject { ["id"] = 99, ["name"] = "Swiss Franc", ["code"] = "CHF", ["sign"] = "CHF", ["decimalNumbers"] = 2, ["exchangeRate"] = 0.95, ["IsRemoved"] = false };
            var expense = new JObject { ["Provider"] = "Hotel Sol", ["Date"] = "2024-05-04T09:00:00", ["Ammount"] = 80, ["CurrencyId"] = 1, ["PaymentTypeId"] = 1, ["CategoryId"] = 1 };
            // The app goes offline before being backgrounded, so the resume that follows cannot
            // reach the server.
            Connectivity.NetworkAccess = NetworkAccess.None;
            ActivityHost.MoveToBackground();
            await Task.Delay(500);
            // The three server changes are a new currency, an expense of user 1 and a notification
            // for user 1. Each one is picked up by a different tracker.
            lock (Store.Gate)
            {
                ((JArray)Store.Seed["Masters"]["Currency"]).Add(currency.Set("UpdatedAt", Store.Now()));
                expense["ExternalId"] = Store.NewId().ToString();
                Api.EnrichExpense(Store, expense, Store.User(1));
                Store.List("Expenses").Add(expense);
                Store.Notify(1, "ReportApproved", "Report", "Approved", "Your report was approved", 1, "ReportId");
            }
            try
            {
                ActivityHost.MoveToForeground();
                await Task.Delay(1500);
                // After 1.5 seconds offline the expense has still not arrived, and neither has
                // anything else.
                Assert.Null(expenses.FirstOrDefault(x => x.Provider == "Hotel Sol"));
                // Going back to the background before coming online makes the next
                // MoveToForeground a fresh resume.
                ActivityHost.MoveToBackground();
                Connectivity.NetworkAccess = NetworkAccess.Internet;

                ActivityHost.MoveToForeground();
                // Profile 101 belongs to the signed-in employee. The wait ends only when all three
                // changes are stored under it.
                await _app.WaitUntil(() => expenses.FirstOrDefault(x => x.Provider == "Hotel Sol" && x.IdProfile == 101) != null
                    && notifications.FirstOrDefault(x => x.Message == "Your report was approved" && x.IdProfile == 101) != null
                    && currencies.FirstOrDefault(x => x.Name == "Swiss Franc" && x.IdProfile == 101) != null);
            }
            finally
            {
                // The cleanup removes the currency from the Masters array and deletes the expense
                // and notification, so tests sharing the Store do not see them.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
                lock (Store.Gate)
                {
                    currency.Remove();
                    Store.List("Expenses").Remove(expense);
                    Store.List("Notifications").RemoveAll(n => n.S("message") == "Your report was approved");
                }
            }
        }

        [Fact]
        public async Task TheMaintenanceTrackerFetchesTheStatusOnResume()
        {
            await SignIn();
            // This is the remote value the resume check reads. The finally block removes it so
            // other tests are not sent to maintenance.
            CrossFirebaseRemoteConfig.ServerValues["Galdetec_Maintenance_PRO"] = "true";
            try
            {
                ActivityHost.MoveToBackground();
                // Going to the background and straight back counts as one resume, and the app must
                // then show MaintenancePage.
                ActivityHost.MoveToForeground();
                await _app.WaitForPage<MaintenancePage>();
            }
            finally
            {
                CrossFirebaseRemoteConfig.ServerValues.Remove("Galdetec_Maintenance_PRO");
            }
        }
    }
}
