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
using Xamarin.Forms.Internals;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// Jobs 26 and 27: the employee requests an advance, and tracks the advances the approver decided.
    /// </summary>
    public class AdvanceTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        [Fact]
        public async Task RequestAnAdvanceAfterAZeroAmount()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            Execute(Menu.AdvancesListCommand);
            var list = (SavedAdvanceViewModel)(await _app.WaitForPage<SavedAdvancePage>()).BindingContext;
            Execute(list.NewAdvanceCommand);
            var page = await _app.WaitForPage<NewAdvancePage>();
            var vm = (NewAdvanceViewModel)page.BindingContext;
            var name = "Trip " + Guid.NewGuid().ToString("N").Substring(0, 6);
            _app.OnUi(() => { vm.AdvanceData.Name = name; vm.AmountStr = "0"; return true; });

            // Harmless mistake: a zero amount.
            Execute(vm.SaveCommand);
            await _app.WaitUntil(() => vm.TotalAmountEmptyRequired);
            Assert.Contains("Toast.show " + Literal("ManualExpensePage_RequiredEmptyFields"), RecordedCalls.Snapshot());

            _app.OnUi(() => vm.AmountStr = "150");
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => a.SetResult(true));
            try
            {
                _app.OnUi(() => { page.IsPlatformEnabled = true; vm.SaveCommand.Execute(null); return true; });
                await _app.WaitForPage<SavedAdvancePage>();
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            }
            await _app.WaitUntil(() => ServerAdvance(name) != null);
            Assert.Equal(1, ServerAdvance(name).Value<int>("statusId"));
            Assert.Equal(150m, ServerAdvance(name).Value<decimal>("totalAmount"));
            var profile = _app.OnUi(() => _app.Resolve<IProfileManager>().GetActiveProfile().IdProfile);
            await _app.WaitUntil(() => _app.Resolve<IAdvanceManager>().GetActiveAdvances(profile).Any(a => a.Name == name && a.StatusId == 1));
        }

        private static JObject ServerAdvance(string name)
        {
            lock (Store.Gate)
            {
                return Store.List("Advances").FirstOrDefault(a => a.Value<string>("name") == name);
            }
        }

        private MenuViewModel Menu => _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);

        private void Execute(ICommand command) => _app.OnUi(() => { command.Execute(null); return true; });

        private string Literal(string key) => _app.OnUi(() => LiteralsHelper.GetLiteral(key));
    }
}
