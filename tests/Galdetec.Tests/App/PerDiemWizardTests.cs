using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Galdetec.App.Exceptions;
using Galdetec.App.Helpers;
using Galdetec.App.Pages;
using Galdetec.App.Pages.PerDiem;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.PerDiem;
using Galdetec.StandIn;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    public class PerDiemWizardTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public async Task WizardChecksDatesAppliesDayRulesAndSavesThePerDiem()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            await _app.WaitForPage<SavedExpensesPage>();
            // At a user's pace: the start page may still be replaced right after the first synchronization.
            await Task.Delay(1000);
            await _app.WaitForPage<SavedExpensesPage>();
            var menu = _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);
            _app.OnUi(() => { menu.PerDiemCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<PerDiemWizardPage>();
            var vm = _app.OnUi(() => (PerDiemWizardViewModel)page.BindingContext);
            Assert.Equal("Dietas nacionales e internacionales", _app.OnUi(() => vm.SelectedPolicy));
            _app.OnUi(() => { vm.ExpenseData.Provider = "Visita a cliente"; vm.SelectedDestination = "España"; return true; });

            // Date rules: end before start, and more than 62 days, each keep the wizard on step one with its toast.
            Assert.False(GoNext(vm, new DateTime(2025, 3, 12), new DateTime(2025, 3, 10)));
            Assert.Contains("Toast: " + _app.OnUi(() => LiteralsHelper.GetLiteral("PerDiem_WrongDateOrder")), RecordedCalls.Snapshot());
            Assert.False(GoNext(vm, new DateTime(2025, 3, 1), new DateTime(2025, 5, 3)));
            Assert.Contains("Toast: " + _app.OnUi(() => LiteralsHelper.GetLiteral("PerDiem_DontAllowMoreThan2Months")), RecordedCalls.Snapshot());

            // Day amounts: half and full day on the first two days, only the half day (ApplyToLastDay) on the last;
            // starting at 07:00 (< 08:00) the policy's rule halves the first day.
            Assert.True(GoNext(vm, new DateTime(2025, 3, 10), new DateTime(2025, 3, 12)));
            Assert.StartsWith("3 ", _app.OnUi(() => vm.TotalPerDiemDays));
            var expected = (26.67m + 53.34m) * 50 / 100 + 26.67m + 53.34m + 26.67m;
            Assert.Equal(string.Format("{0:N2} €", expected), _app.OnUi(() => vm.TotalToReimburse));

            // Saved while the list comes back before the upload answers (the stand-in answers at once, a device's
            // network does not): offline until the list shows, then the upload and the list's snackbar.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            SavedExpensesPage list;
            try
            {
                _app.OnUi(() => { vm.SaveCommand.Execute(null); return true; });
                list = await _app.WaitForPage<SavedExpensesPage>();
                await Task.Delay(500);
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
            var store = (Store)AppHarness.Server.Services.GetService(typeof(Store));
            Func<Newtonsoft.Json.Linq.JObject> posted = () =>
            {
                lock (store.Gate)
                {
                    return store.List("Expenses").LastOrDefault(e => e.I("_Owner") == 1 && e.I("ExpenseTypeId") == 6 && e.S("Provider") == "Visita a cliente");
                }
            };
            await _app.WaitUntil(() => posted() != null, 30);
            Assert.Equal(expected, posted().D("Ammount"));
            Assert.Equal(5, ((Newtonsoft.Json.Linq.JObject)posted()["PerDiem"]).A("Items").Count);
            var savedVm = _app.OnUi(() => (SavedExpensesViewModel)list.BindingContext);
            await _app.WaitUntil(() => savedVm.IsSnackbarPerDiemOpen);
            Assert.Equal(_app.OnUi(() => LiteralsHelper.GetLiteral("SavedExpensePage_PerDiemSavedOK")), _app.OnUi(() => savedVm.SnackBarPerdiemMessage));
        }

        /// <summary>Sets the dates (07:00 to 20:00) and taps Next as the wizard does; false when the step is refused.</summary>
        private bool GoNext(PerDiemWizardViewModel vm, DateTime start, DateTime end) => _app.OnUi(() =>
        {
            vm.StartDateValue = start;
            vm.StartTimeValue = new TimeSpan(7, 0, 0);
            vm.EndDateValue = end;
            vm.EndTimeValue = new TimeSpan(20, 0, 0);
            try
            {
                vm.GoNextCommand.Execute(0);
                return true;
            }
            catch (WizardStepValidationException)
            {
                return false;
            }
        });
    }
}
