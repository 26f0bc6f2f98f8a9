/*
 * Tests mileage expenses end to end: distances typed by hand or taken from a route picked on the
 * maps page are saved, duplicated, updated and deleted, and a server-side rejection is shown on
 * the detail page. Helpers open a new mileage from the menu, pick places through the autocomplete
 * page, open a saved mileage by setting the list's selection, and read the active user's saved
 * mileages from the manager. WaitForServer polls the in-memory server store for expenses with
 * _Owner 1 that match a predicate, until the exact count matches. It returns deep copies taken
 * under the store's lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Runtime;
using Galdetec.App.Components;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    public class MileageExpenseTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose()
        {
            _app.Dispose();
        }

        [Fact]
        public async Task MapRouteMileageIsStoredPostedDuplicatedAndDeleted()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var vm = await OpenNewMileage();
            _app.OnUi(() => { vm.OpenGoogleMapsCommand.Execute(null); return true; });
            var maps = await _app.WaitForPage<GoogleMapsPage>();
            await PickPlace(maps, 0, "Madr");
            await PickPlace(maps, 1, "Tole");
            var mapsVm = _app.OnUi(() => (GoogleMapsViewModel)maps.BindingContext);
            // A positive distance means the route came back from the server.
            await _app.WaitUntil(() => mapsVm.Distance > 0);
            _app.OnUi(() => { mapsVm.SaveMileageRouteCommand.Execute(null); return true; });
            // Saving the route returns to the mileage form with the distance filled into the
            // amount.
            await _app.WaitUntil(() => _app.CurrentPage is MileageExpensePage && !string.IsNullOrEmpty(vm.AmmountStr));
            _app.OnUi(() => { vm.AddMileageExpenseCommand.Execute(null); return true; });

            // Route distance into amount: the distance is the amount the app keeps, the group's rate makes the money.
            var posted = await WaitForServer(e => e.I("ExpenseTypeId") == 5 && !e.B("IsRemoved"), 1);
            Assert.Equal("Madrid, España - Toledo, España 67.46 km.", posted[0].S("Notes"));
            Assert.Equal(67.46m, posted[0].D("Ammount"));
            // Ammount holds the 67.46 km and MileageAmount the rate; the money shown later is
            // computed from both.
            Assert.Equal(0.26m, posted[0].D("MileageAmount"));
            Assert.Equal(new[] { "Madrid, España", "Toledo, España" }, posted[0].A("MileageItinerary").Select(i => (string)i["location"]));
            await _app.WaitUntil(() => SavedMileages().Any(m => m.ExternalId == posted[0].S("ExternalId")));
            var local = _app.OnUi(() => SavedMileages().Single(m => m.ExternalId == posted[0].S("ExternalId")));
            // The map image URL points at the test server, which must answer with a PNG.
            Assert.StartsWith(AppHarness.ServerUrl + "maps/api/staticmap?", local.MapUrl);
            using (var client = new HttpClient())
            {
                Assert.Equal("image/png", (await client.GetAsync(local.MapUrl)).Content.Headers.ContentType.MediaType);
            }

            // After a pull the expense list shows the money: the distance times the group's rate.
            var listPage = await _app.WaitForPage<SavedExpensesPage>();
            var list = _app.OnUi(() => (SavedExpensesViewModel)listPage.BindingContext);
            _app.OnUi(() => { list.RefreshCommand.Execute(null); return true; });
            // 67.46 × 0.26 = 17.5396, rounded to 17.54 and formatted on the UI thread so that N2
            // uses that thread's culture.
            var money = _app.OnUi(() => Math.Round(67.46m * 0.26m, 2).ToString("N2"));
            // The list must show the sign prefix followed by that money for this expense.
            await _app.WaitUntil(() => list.MenuItemExpenseData.SelectMany(i => i is IGrouping<bool, Galdetec.App.DTO.MenuItemSummarizedExpense> g ? g.Cast<object>() : new[] { i })
                .OfType<Galdetec.App.DTO.MenuItemSummarizedExpense>().Any(i => i.SummarizedExpense?.ExternalId == local.ExternalId && i.SummarizedExpense.AmmountStr == i.SummarizedExpense.Sign + money), 30);

            // Duplicate from the saved mileage: a second one with the same itinerary reaches the server.
            var page = await OpenFromList(local.Id);
            var detail = _app.OnUi(() => (MileageExpenseViewModel)page.BindingContext);
            _app.OnUi(() => { detail.DuplicateExpenseCommand.Execute(null); return true; });
            // Confirms the duplication dialog.
            await _app.TapDialog();
            var both = await WaitForServer(e => e.I("ExpenseTypeId") == 5 && !e.B("IsRemoved"), 2);
            Assert.Equal(posted[0].S("Notes"), both[1].S("Notes"));
            Assert.Equal(2, both[1].A("MileageItinerary").Count);
            // The success toast is read from the recorded platform calls.
            Assert.Contains("Toast: " + _app.OnUi(() => LiteralsHelper.GetLiteral("MileageExpensePage_DuplicationSucceeded")), RecordedCalls.Snapshot());

            // Delete the original: the server marks it removed.
            await _app.OnUiAsync(() => page.Navigation.PopAsync());
            var original = await OpenFromList(local.Id);
            _app.OnUi(() => { ((MileageExpenseViewModel)original.BindingContext).DeleteExpenseCommand.Execute(null); return true; });
            await _app.TapDialog();
            var left = await WaitForServer(e => e.I("ExpenseTypeId") == 5 && !e.B("IsRemoved"), 1);
            // The mileage left is the duplicate, not the deleted original.
            Assert.NotEqual(local.ExternalId, left[0].S("ExternalId"));
        }

        [Fact]
        public async Task ARouteThroughAStopTwiceKeepsTheOrderOfItsStops()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var vm = await OpenNewMileage();
            _app.OnUi(() => { vm.OpenGoogleMapsCommand.Execute(null); return true; });
            var maps = await _app.WaitForPage<GoogleMapsPage>();
            var mapsVm = _app.OnUi(() => (GoogleMapsViewModel)maps.BindingContext);
            await PickPlace(maps, 0, "Madr");
            await PickPlace(maps, 1, "Tole");
            foreach (var (stop, text) in new[] { (2, "Sego"), (3, "Tole") })
            {
                // Each new destination adds a row whose picker sits at the next index of
                // itineraryList.
                _app.OnUi(() => { mapsVm.AddNewDestinationCommand.Execute(null); return true; });
                await PickPlace(maps, stop, text);
            }

            // Madrid - Toledo - Segovia - Toledo: the server's legs in that order make the distance.
            decimal expected;
            using (var client = new HttpClient())
            {
                var route = JObject.Parse(await client.GetStringAsync(AppHarness.ServerUrl + "maps/api/directions/json?origin=Madrid, España&waypoints=Toledo, España|Segovia, España&destination=Toledo, España"));
                // Sums the legs' metres, converts to kilometres and rounds to 2 places, e.g. 67460
                // m gives 67.46.
                expected = Math.Round((decimal)(route["routes"][0]["legs"].Sum(l => (int)l["distance"]["value"]) / 1000.0), 2);
            }
            // Exact equality, so the app must keep the stops in order, the repeated Toledo
            // included.
            await _app.WaitUntil(() => _app.OnUi(() => mapsVm.Distance) == expected, 30);
        }

        [Fact]
        public async Task AMileageSavedAgainAfterItsDuplicateUpdatesTheOriginal()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var vm = await OpenNewMileage();
            _app.OnUi(() => { vm.AmmountStr = "12,5"; vm.AddMileageExpenseCommand.Execute(null); return true; });
            // Matches only this test's mileage by its 12.5 amount, so other live mileages in the
            // shared store are not counted.
            bool Mine(JObject e) => e.I("ExpenseTypeId") == 5 && !e.B("IsRemoved") && e.D("Ammount") == 12.5m;
            var posted = await WaitForServer(Mine, 1);
            await _app.WaitUntil(() => SavedMileages().Any(m => m.ExternalId == posted[0].S("ExternalId")));
            var page = await OpenFromList(_app.OnUi(() => SavedMileages().Single(m => m.ExternalId == posted[0].S("ExternalId")).Id));
            var detail = _app.OnUi(() => (MileageExpenseViewModel)page.BindingContext);
            _app.OnUi(() => { detail.DuplicateExpenseCommand.Execute(null); return true; });
            await _app.TapDialog();
            await WaitForServer(Mine, 2);

            // Saving the original's form after the duplication must update that record, not post a
            // third.
            _app.OnUi(() => { detail.ExpenseData.Notes = "Otra visita"; detail.AddMileageExpenseCommand.Execute(null); return true; });
            await WaitForServer(e => Mine(e) && e.S("ExternalId") == posted[0].S("ExternalId") && e.S("Notes") == "Otra visita", 1);
            Assert.Equal(2, (await WaitForServer(Mine, 2)).Count);
        }

        [Fact]
        public async Task NegativeDistanceShowsItsToastAndSavesNothing()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var vm = await OpenNewMileage();
            var before = _app.OnUi(() => SavedMileages().Count);
            _app.OnUi(() => { vm.AmmountStr = "-12,5"; vm.AddMileageExpenseCommand.Execute(null); return true; });

            // No wait comes before this check, so the toast must already be recorded when Execute
            // returns.
            Assert.Contains("Toast: " + _app.OnUi(() => LiteralsHelper.GetLiteral("MileageExpensePage_ErrorNegativeDistance")), RecordedCalls.Snapshot());
            Assert.IsType<MileageExpensePage>(_app.CurrentPage);
            Assert.Equal(before, _app.OnUi(() => SavedMileages().Count));
        }

        [Fact]
        public async Task AMileageRejectedFromItsReportShowsItInItsNoticeArea()
        {
            var store = (Store)AppHarness.Server.Services.GetService(typeof(Store));
            JObject mileage;
            lock (store.Gate)
            {
                // A day-old mileage flagged RejectedFromReport, inserted before sign-in so the
                // first sync pulls it.
                mileage = new JObject { ["ExpenseTypeId"] = 5, ["Date"] = DateTime.UtcNow.AddDays(-1), ["Ammount"] = 20, ["Provider"] = "Madrid - Toledo", ["RejectedFromReport"] = true, ["ExternalId"] = store.NewId().ToString() };
                // EnrichExpense completes the record against user 1 before it is stored.
                Api.EnrichExpense(store, mileage, store.User(1));
                store.List("Expenses").Add(mileage);
            }
            try
            {
                await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
                await _app.WaitUntil(() => SavedMileages().Any(m => m.ExternalId == mileage.S("ExternalId")));
                var page = await OpenFromList(_app.OnUi(() => SavedMileages().Single(m => m.ExternalId == mileage.S("ExternalId")).Id));
                var vm = _app.OnUi(() => (MileageExpenseViewModel)page.BindingContext);
                await _app.WaitUntil(() => vm.NotificationAreaElements?.Any(n => n.NotificationType == NotificationAreaType.RejectedExpense) == true);
            }
            finally
            {
                lock (store.Gate)
                {
                    // Removed even on failure, since later tests share the store.
                    store.List("Expenses").Remove(mileage);
                }
            }
        }

        private async Task<MileageExpenseViewModel> OpenNewMileage()
        {
            await _app.WaitForPage<SavedExpensesPage>();
            // At a user's pace: the start page may still be replaced right after the first synchronization.
            await Task.Delay(1000);
            await _app.WaitForPage<SavedExpensesPage>();
            var menu = _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);
            _app.OnUi(() => { menu.MileageExpenseCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<MileageExpensePage>();
            return _app.OnUi(() => (MileageExpenseViewModel)page.BindingContext);
        }

        /// <summary>Taps the stop's place picker, types in the autocomplete page and picks the first suggestion.</summary>
        private async Task PickPlace(GoogleMapsPage maps, int stop, string text)
        {
            // Row stop of itineraryList wraps that stop's picker; 0 is the origin and 1 the first
            // destination.
            var picker = _app.OnUi(() => (NewExtendedPickerGoogleMaps)((ContentView)maps.FindByName<StackLayout>("itineraryList").Children[stop]).Content);
            _app.OnUi(() => { picker.PressExtendedPickerCommand.Execute(null); return true; });
            var search = await _app.WaitForPage<ExtendedPickerGoogleMapsPage>();
            _app.OnUi(() => { search.FindByName<Entry>("search").Text = text; return true; });
            var list = _app.OnUi(() => search.FindByName<ListView>("listOfOptions"));
            // Waits for autocomplete suggestions before selecting the first one, which returns to
            // the maps page.
            await _app.WaitUntil(() => list.ItemsSource?.Cast<object>().Any() == true);
            _app.OnUi(() => { list.SelectedItem = list.ItemsSource.Cast<object>().First(); return true; });
            await _app.WaitForPage<GoogleMapsPage>();
        }

        /// <summary>Taps the mileage in the expense list.</summary>
        private async Task<MileageExpensePage> OpenFromList(int id)
        {
            var list = await _app.WaitForPage<SavedExpensesPage>();
            // Setting the list's selected item is what opens the detail page.
            _app.OnUi(() => { ((SavedExpensesViewModel)list.BindingContext).SelectedExpenseData = _app.Resolve<IMileageManager>().GetMileage(id); return true; });
            return await _app.WaitForPage<MileageExpensePage>();
        }

        private List<Galdetec.App.DTO.Mileage> SavedMileages() =>
            _app.Resolve<IMileageManager>().GetSavedMileagesCurrentUser(_app.Resolve<IProfileManager>().GetActiveUserId()).ToList();

        private async Task<List<JObject>> WaitForServer(Func<JObject, bool> match, int count)
        {
            var store = (Store)AppHarness.Server.Services.GetService(typeof(Store));
            List<JObject> Found()
            {
                lock (store.Gate)
                {
                    // Deep clones taken under the lock, so callers read stable copies while the
                    // app keeps syncing.
                    return store.List("Expenses").Where(e => e.I("_Owner") == 1 && match(e)).Select(e => (JObject)e.DeepClone()).ToList();
                }
            }
            // Waits for the exact count, so too many matches fail as well as too few; the list
            // returned comes from a fresh read.
            await _app.WaitUntil(() => Found().Count == count, 30);
            return Found();
        }
    }
}
