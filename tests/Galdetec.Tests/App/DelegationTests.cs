/*
 * Covers acting for a colleague. Picking a user on DelegationPage must get a token that acts as
 * that colleague, switch the active profile and synchronize, and the menu's return command must
 * undo all of it. Both tests start from OpenDelegation, which signs in, opens the page from the
 * menu and waits for the list of users. The offline test checks that a pick is refused without
 * storing anything.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Galdetec.App.Resources;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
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
    public class DelegationTests : System.IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        private Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private MenuViewModel Menu => _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);

        private async Task SignIn()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            await _app.WaitForPage<SavedExpensesPage>();
        }

        private async Task<DelegationViewModel> OpenDelegation()
        {
            await SignIn();
            _app.OnUi(() => { Menu.ChooseDelegatorCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<DelegationPage>();
            var vm = _app.OnUi(() => (DelegationViewModel)page.BindingContext);
            // The users arrive asynchronously, so picking before the list is set would fail.
            await _app.WaitUntil(() => vm.UsersToDelegate != null);
            return vm;
        }

        [Fact]
        public async Task PickingAUserOfflineClearsTheSelection()
        {
            var vm = await OpenDelegation();
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                // Single holds because the employee has exactly one colleague to act for.
                _app.OnUi(() => vm.SelectedDelegatedUser = vm.UsersToDelegate.Single());
                // Offline, the pick is undone: the selection goes back to null, a network toast
                // appears, no delegated token is stored and the page stays open.
                Assert.Null(vm.SelectedDelegatedUser);
                Assert.Equal("Toast.show " + AppResources.CommonResources_CheckNetwork, RecordedCalls.Snapshot().Last(c => c.StartsWith("Toast.show")));
                Assert.False(_app.Resolve<ISecureManager>().Contains("impersonatedGaldetecUserToRefreshToken"));
                Assert.IsType<DelegationPage>(_app.CurrentPage);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public async Task ActingForAColleagueAndBack()
        {
            JObject expense;
            lock (Store.Gate)
            {
                // A colleague's expense is seeded before sign-in, so delegating must bring it down
                // under the colleague's profile.
                expense = new JObject { ["Provider"] = "Taxi Luis", ["Date"] = "2024-05-03T10:00:00", ["Ammount"] = 12.5, ["CurrencyId"] = 1, ["PaymentTypeId"] = 1, ["CategoryId"] = 1, ["ExternalId"] = Store.NewId().ToString() };
                Api.EnrichExpense(Store, expense, Store.User(3));
                Store.List("Expenses").Add(expense);
            }
            var vm = await OpenDelegation();
            // Runs the pick and waits past the synchronization it starts.
            await _app.ThroughFirstSynchronization(() => vm.SelectedDelegatedUser = vm.UsersToDelegate.Single(u => u.Name == "Luis Martín"));

            // The delegated refresh gave a token that acts as the colleague for the employee.
            var secure = _app.Resolve<ISecureManager>();
            // Check reads the grant in the token: UserId 3 is the colleague and ActorId 1 the
            // employee acting for them.
            var grant = Store.Check(secure.Get<string>("impersonatedGaldetecToken"));
            Assert.Equal((3, 1), (grant.UserId, grant.ActorId));
            var expenses = _app.Resolve<IExpenseRepository>();
            // 103 is the colleague's profile and 101 the employee's, as checked after returning.
            Assert.Equal(103, _app.Resolve<IProfileManager>().GetActiveProfile().IdMaster);
            Assert.Contains(expenses.Select(x => x.IdProfile == 103), x => x.Provider == "Taxi Luis");
            await _app.WaitUntil(() => Menu.IsDelegating);

            // The first delegation synchronized all the colleague's masters: a new expense has its currency and reaches the server as the colleague's.
            _app.OnUi(() => { Menu.ManualExpenseCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<ExpensePage>();
            _app.OnUi(() =>
            {
                var expenseVm = (ExpenseViewModel)page.BindingContext;
                expenseVm.Date = new System.DateTime(2024, 5, 6);
                expenseVm.AmmountStr = "8,20";
                expenseVm.SelectedCategoryStr = "Restaurante";
                expenseVm.ExpenseData.Provider = "Bar Luis";
                expenseVm.SaveExpenseCommand.Execute(null);
                return true;
            });
            JObject made = null;
            // made is assigned inside the polled lambda, under the gate, so it holds the server
            // copy once found.
            await _app.WaitUntil(() => { lock (Store.Gate) { return (made = Store.List("Expenses").FirstOrDefault(e => e.S("Provider") == "Bar Luis")) != null; } }, 30);
            // _Owner 3 shows the expense was created as the colleague's.
            Assert.Equal(3, made.I("_Owner"));

            // Returning removes the delegated token, and the current token belongs to user 1
            // again.
            await _app.ThroughFirstSynchronization(() => Menu.BackToLoggedUserCommand.Execute(null));
            Assert.False(secure.Contains("impersonatedGaldetecToken"));
            Assert.Equal(1, Store.Check(secure.GetCurrentToken()).UserId);
            Assert.Equal(101, _app.Resolve<IProfileManager>().GetActiveProfile().IdMaster);
            await _app.WaitUntil(() => !Menu.IsDelegating);
            lock (Store.Gate)
            {
                Store.List("Expenses").Remove(expense);
                Store.List("Expenses").Remove(made);
            }
        }
    }
}
