/*
 * Drives the notification inbox end to end through AppHarness. Each test signs in, seeds
 * notifications into the shared server Store, and opens the inbox from the side menu. It then
 * reads and commands view models only through _app.OnUi, and awaits asynchronous effects with
 * WaitUntil or WaitForPage instead of assuming them. Titles carry a fresh GUID so that Item finds
 * only this test's notifications among those other tests leave on the same server. The tests cover
 * the split between mailbox and tasks with the read state reaching the server, archiving and
 * restoring, and the detail page's action button with and without network.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so every test gets
    /// its own harness and its own unique titles.
    /// </summary>
    public class NotificationTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        // The stand-in server lives as long as the test run: titles are made unique to each test.
        private readonly string _viaje = "Viaje " + Guid.NewGuid().ToString("N"), _junio = "Junio " + Guid.NewGuid().ToString("N"), _comida = "Comida " + Guid.NewGuid().ToString("N");

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Resolved from the static AppHarness.Server, so all instances and test classes read and
        /// write the same server data.
        /// </summary>
        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private Task SignIn() => _app.SignInAndSynchronize("employee@galdetec.test", "employee");

        private async Task<NotificationsViewModel> OpenInbox()
        {
            // The cast holds only once sign-in has replaced the main page with the
            // MasterDetailPage whose Master carries the menu view model.
            var menu = _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);
            _app.OnUi(() => { menu.NotificationsCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<NotificationsPage>();
            // Returns the bound view model rather than the page, because the tests poll its
            // grouped lists.
            return _app.OnUi(() => (NotificationsViewModel)page.BindingContext);
        }

        /// <summary>
        /// Looks in both MailboxNotifications and TasksNotifications, skips a list that is still
        /// null, flattens the groups and returns the first item with the title, or null; tests wait
        /// on that null to see an item appear or disappear.
        /// </summary>
        private MenuItemNotification Item(NotificationsViewModel vm, string title) =>
            _app.OnUi(() => new[] { vm.MailboxNotifications, vm.TasksNotifications }.Where(l => l != null).SelectMany(l => l.SelectMany(g => g)).FirstOrDefault(i => i.Notification.Title == title));

        [Fact]
        public async Task InboxSplitsMailboxAndTasksAndOpeningMarksReadOnTheServer()
        {
            await SignIn();
            Store.Notify(1, "Report", "Report rejected", _viaje, "Marta rejected Viaje", 5, "ReportId");
            Store.Notify(1, "ReportToReview", "Report to review", _junio, "Luis sent Junio", 6, "ReportId");
            var vm = await OpenInbox();
            await _app.WaitUntil(() => Item(vm, _junio) != null && Item(vm, _viaje) != null);

            // Both unread flags and the tasks button must be on before any notification has been
            // opened.
            Assert.True(_app.OnUi(() => vm.VisibilityTasksButton && vm.UnreadMailboxNotifications && vm.UnreadTasksNotifications));
            // Only the "ReportToReview" notification lands in the tasks list; the "Report" one
            // stays in the mailbox.
            Assert.Equal(new[] { _junio }, _app.OnUi(() => vm.TasksNotifications.SelectMany(g => g).Select(i => i.Notification.Title).ToArray()));
            _app.OnUi(() => { vm.OpenTasksCommand.Execute(null); return true; });
            Assert.True(_app.OnUi(() => vm.VisibilityTasks && !vm.VisibilityMailBox));

            var viaje = Item(vm, _viaje);
            _app.OnUi(() => { vm.SelectedNotificationData = viaje; return true; });
            await _app.WaitForPage<NotificationDetailPage>();
            // Checks the local copy through INotificationManager: opening the detail marks it read
            // before anything is sent to the server.
            Assert.True(_app.OnUi(() => _app.Resolve<Galdetec.App.Managers.Interfaces.INotificationManager>().GetNotification(viaje.Notification.Id).IsRead));

            // Back in the inbox, a pull to refresh sends the read state.
            _app.OnUi(() => { _app.CurrentPage.Navigation.PopAsync(); return true; });
            await _app.WaitForPage<NotificationsPage>();
            _app.OnUi(() => { vm.RefreshCommand.Execute(null); return true; });
            // The server object is fetched once, and the wait keeps rereading its isRead field
            // until the refresh has sent the read state.
            var onServer = Store.List("Notifications").Single(n => (string)n["title"] == _viaje);
            await _app.WaitUntil(() => (bool)onServer["isRead"]);
        }

        [Fact]
        public async Task ArchivedNotificationsListRefreshAndComeBack()
        {
            await SignIn();
            Store.Notify(1, "Report", "Report rejected", _viaje, "Marta rejected Viaje", 5, "ReportId");
            var vm = await OpenInbox();
            await _app.WaitUntil(() => Item(vm, _viaje) != null);

            var viaje = Item(vm, _viaje);
            _app.OnUi(() => { vm.ArchiveNotificationCommand.Execute(viaje); return true; });
            // Archiving takes the item out of the inbox lists, so Item returning null confirms it.
            await _app.WaitUntil(() => Item(vm, _viaje) == null);
            _app.OnUi(() => { vm.OpenArchivedNotificationsCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<NotificationsArchivedPage>();
            var archived = _app.OnUi(() => (NotificationsArchivedViewModel)page.BindingContext);
            await _app.WaitUntil(() => archived.NotificationsData != null && archived.NotificationsData.SelectMany(g => g).Any());

            // The pull-to-refresh the page binds: the spinner the list starts is stopped.
            _app.OnUi(() => { page.FindByName<ListView>("NotificationsListView").RefreshCommand.Execute(null); return true; });
            // Read straight after the command returns, so the command must clear IsRefreshing
            // itself, without a later callback.
            Assert.False(_app.OnUi(() => archived.IsRefreshing));

            var item = _app.OnUi(() => archived.NotificationsData.SelectMany(g => g).Single());
            // On an already archived item the same command brings it back: the archive becomes
            // empty, and after the pop the item shows again in the inbox.
            _app.OnUi(() => { archived.ArchiveNotificationCommand.Execute(item); return true; });
            Assert.True(_app.OnUi(() => archived.EmptyNotification));
            _app.OnUi(() => { page.Navigation.PopAsync(); return true; });
            await _app.WaitUntil(() => Item(vm, _viaje) != null);
        }

        [Fact]
        public async Task TheActionButtonOpensTheExpenseAndOfflineOnlyTellsToCheckTheNetwork()
        {
            await SignIn();
            var card = Store.List("Expenses").First(e => (int)e["_Owner"] == 1);
            // The expense's ExternalId is parsed to int to become the notification's parameter, so
            // this test depends on the seeded owner-1 expense having a numeric id.
            Store.Notify(1, "Expense", "Expense", _comida, "Your expense is ready", int.Parse((string)card["ExternalId"]), "ExpenseId");
            var vm = await OpenInbox();
            await _app.WaitUntil(() => Item(vm, _comida) != null);
            var comida = Item(vm, _comida);
            _app.OnUi(() => { vm.SelectedNotificationData = comida; return true; });
            var page = await _app.WaitForPage<NotificationDetailPage>();
            var detail = _app.OnUi(() => (NotificationDetailViewModel)page.BindingContext);
            Assert.True(_app.OnUi(() => detail.ActionButtonVisibility));

            // The finally block restores Internet access so a failed assertion cannot leave later
            // tests offline.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                _app.OnUi(() => { detail.ActionButtonCommand.Execute(null); return true; });
                // The toast is recognised by its recorded call text with the localized
                // check-network literal, and the page must not have changed.
                await _app.WaitUntil(() => RecordedCalls.Snapshot().Contains("Toast.show " + LiteralsHelper.GetLiteral("CommonResources_CheckNetwork")));
                Assert.IsType<NotificationDetailPage>(_app.CurrentPage);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            _app.OnUi(() => { detail.ActionButtonCommand.Execute(null); return true; });
            var expense = await _app.WaitForPage<ExpensePage>();
            // Back online, the same command navigates, and the opened expense is the one named in
            // the notification's parameter.
            Assert.Equal((string)card["ExternalId"], _app.OnUi(() => ((ExpenseViewModel)expense.BindingContext).ExpenseData.ExternalId));
        }
    }
}
