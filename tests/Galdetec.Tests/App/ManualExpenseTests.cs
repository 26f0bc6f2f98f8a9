using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.DynamicFields;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// Job 11 on its own harness: a manual expense created, edited, its image shown and deleted.
    /// </summary>
    public class ManualExpenseTests : UploadTestsBase
    {
        [Fact]
        public async Task ManualExpenseIsStoredPostedEditedAndDeleted()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            _app.OnUi(() => { Menu().ManualExpenseCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<ExpensePage>();
            var vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);

            // Harmless mistake: no date.
            _app.OnUi(() => { vm.SaveExpenseCommand.Execute(null); return true; });
            await WaitForToast("ManualExpensePage_DateEmpty");
            Assert.Same(page, _app.CurrentPage);

            _app.OnUi(() =>
            {
                vm.Date = new DateTime(2024, 5, 3);
                vm.AmmountStr = "12,50";
                vm.SelectedCategoryStr = "Restaurante";
                vm.SelectedPaymentMethodInt = 4;
                vm.SelectedProjectStr = "Gastos generales";
                vm.ExpenseData.Provider = "Casa Pepe";
                vm.DynamicFields.OfType<TextDynamicFieldViewModel>().Single(f => f.Name == "Motivo").Value = "Visita";
                vm.SelectedCurrencyStr = "US Dollar";
                vm.SaveExpenseCommand.Execute(null);
                return true;
            });
            await _app.WaitUntil(() => !(_app.CurrentPage is ExpensePage));

            var expenses = _app.Resolve<IExpenseRepository>();
            await _app.WaitUntil(() => expenses.Select(e => e.Provider == "Casa Pepe" && e.SyncState == Galdetec.App.Core.Synchronization.SynchronizationState.Sync).Any(), 30);
            var local = expenses.Select(e => e.Provider == "Casa Pepe").Single();
            var remote = Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId);
            Assert.Equal(12.5m, (decimal)remote["Ammount"]);
            Assert.Equal(2, (int)remote["CurrencyId"]);
            Assert.Equal(2, (int)remote["CategoryId"]);
            Assert.Equal(4, (int)remote["PaymentTypeId"]);
            Assert.Equal(3, (int)remote["ProjectId"]);
            Assert.Equal(new DateTime(2024, 5, 3), (DateTime)remote["Date"]);
            Assert.Contains("Visita", remote["DynamicFieldValues"].ToString());

            // Edit: tap it in the list, change the amount, save; the PUT reaches the server.
            _app.OnUi(() => { List().NavigateToExpense(local); return true; });
            page = await _app.WaitForPage<ExpensePage>();
            vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            await _app.WaitUntil(() => !string.IsNullOrEmpty(vm.AmmountStr));
            _app.OnUi(() => { vm.AmmountStr = "20,00"; vm.SaveExpenseCommand.Execute(null); return true; });
            await _app.WaitUntil(() => (decimal)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["Ammount"] == 20m, 30);

            // Delete from the detail, confirming the alert.
            _app.OnUi(() => { List().NavigateToExpense(expenses.Select(e => e.Id == local.Id).Single()); return true; });
            page = await _app.WaitForPage<ExpensePage>();
            vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            _app.OnUi(() =>
            {
                page.IsPlatformEnabled = true;
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => a.SetResult(true));
                vm.DeleteExpenseCommand.Execute(null);
                return true;
            });
            await _app.WaitUntil(() => (bool)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["IsRemoved"], 30);
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
        }
    }
}
