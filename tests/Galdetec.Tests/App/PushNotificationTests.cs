/*
 * Covers the push-notification path. Push turns a server notification JObject into an FCM
 * RemoteMessage, hands it to the app's FirebaseMessagingService, and returns the Android
 * notification that delivery posted. The tests then tap that notification by sending its
 * ContentIntent. They cover a tap while the app runs, a tap after CloseApp has destroyed every
 * activity and cleared the Forms application, a launch intent that carries only an Action, and a
 * card transaction that opens its ExpensePage. ReconciliationTests also calls Push, so its mapping
 * of data keys is shared.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Firebase.Messaging;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    public class PushNotificationTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        private readonly string _title = "Viaje " + Guid.NewGuid().ToString("N");

        public void Dispose() => _app.Dispose();

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private Task SignIn() => _app.SignInAndSynchronize("employee@galdetec.test", "employee");

        /// <summary>FCM: the server's notification as the push payload, delivered to the app's service.</summary>
        internal static async Task<Android.App.Notification> Push(JObject n)
        {
            var builder = new RemoteMessage.Builder("device");
            foreach (var key in new[] { "Id", "Header", "Title", "Message", "Action", "Parameters" })
            {
                // The payload keys are capitalized while the server JSON is camel-cased: "Id"
                // reads "id", and every other key lowers its first letter, e.g. "Parameters" reads
                // "parameters"; a field missing from the JObject gives a null value.
                builder.AddData(key, (string)n[key == "Id" ? "id" : char.ToLowerInvariant(key[0]) + key.Substring(1)]);
            }
            var manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
            await FirebaseMessagingService.Deliver(builder.Build());
            // Takes the latest active notification that is not a group summary; if delivery posted
            // nothing, the result is null.
            return manager.GetActiveNotifications().Select(s => s.Notification).LastOrDefault(x => !x.IsGroupSummary);
        }

        [Fact]
        public async Task TappedWhileRunningOpensItsDetail()
        {
            await SignIn();
            Store.Notify(1, "Report", "Report rejected", _title, "Marta rejected Viaje", 5, "ReportId");
            // Last() picks the notification Notify has just appended to the server's list.
            var shown = await Push(Store.List("Notifications").Last());
            Assert.Equal("Report rejected", shown.Title);
            shown.ContentIntent.Send();
            var detail = await _app.WaitForPage<NotificationDetailPage>();
            Assert.Equal(_title, _app.OnUi(() => ((NotificationDetailViewModel)detail.BindingContext).Notification.Title));
        }
    
        /// <summary>The system ends the app: every activity destroyed, no Forms application left.</summary>
        private void CloseApp()
        {
            // Activities are destroyed newest first.
            foreach (var activity in ActivityHost.Activities.Reverse())
            {
                ActivityHost.Destroy(activity);
            }
            // With no Forms application left, the tap has to start the app from scratch, which is
            // why the next test first waits for a MainPage to exist again.
            _app.OnUi(() => { Xamarin.Forms.Application.Current = null; return true; });
        }

        [Fact]
        public async Task TappedWithTheAppClosedStartsOnItsDetail()
        {
            await SignIn();
            CloseApp();
            Store.Notify(1, "ReportApproved", "Report approved", _title, "Marta approved Mayo", 7, "ReportId");
            var shown = await Push(Store.List("Notifications").Last());
            shown.ContentIntent.Send();
            await _app.WaitUntil(() => Xamarin.Forms.Application.Current?.MainPage != null);
            var detail = await _app.WaitForPage<NotificationDetailPage>();
            Assert.Equal(_title, _app.OnUi(() => ((NotificationDetailViewModel)detail.BindingContext).Notification.Title));
        }

        [Fact]
        public async Task APayloadWithoutIdTitleAndMessageStartsAsUsual()
        {
            await SignIn();
            CloseApp();
            // The intent carries only an Action extra, with no id, title or message, and the app
            // must still reach its usual first page, SavedExpensesPage.
            var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(Galdetec.App.Droid.SplashActivity));
            intent.PutExtra("Action", "Report");
            ActivityHost.Launch(typeof(Galdetec.App.Droid.SplashActivity), intent);
            await _app.WaitUntil(() => Xamarin.Forms.Application.Current?.MainPage != null);
            await _app.WaitForPage<SavedExpensesPage>();
        }

        [Fact]
        public async Task ACardTransactionTappedOpensItsExpense()
        {
            await SignIn();
            // Uses a card-transaction notification already seeded on the server for user 1, not
            // one the test creates.
            var card = Store.List("Notifications").Last(n => (string)n["action"] == "CardTransactionReceivedNotMatch" && (int)n["_Owner"] == 1);
            var shown = await Push(card);
            shown.ContentIntent.Send();
            var page = await _app.WaitForPage<ExpensePage>();
            var vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            // The opened expense must be the bank movement itself.
            Assert.True(_app.OnUi(() => vm.IsBankMovement));
        }
    }
}
