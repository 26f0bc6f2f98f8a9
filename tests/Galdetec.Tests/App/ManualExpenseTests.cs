/*
 * Four UI-driven test classes cover manual expenses: creating, editing and deleting one; a custom
 * VAT breakdown; filtering and refreshing the expense list; and attaching pictures. Every test
 * signs in and synchronizes, drives view models and pages on the UI thread through _app.OnUi, and
 * then waits for the local expense to reach the Sync state. Once it has, the test finds the
 * server's copy in the in-process store by ExternalId and checks what was sent. Changes made to
 * the shared server seed or store are undone in a finally block or in Dispose, so other tests see
 * the original data. Waits that depend on a round trip to the server pass a longer limit of 30.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// A manual expense created, edited, its image shown and deleted.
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
            // Saving without a date shows a toast and stays on the same page.
            await WaitForToast("ManualExpensePage_DateEmpty");
            Assert.Same(page, _app.CurrentPage);

            _app.OnUi(() =>
            {
                vm.Date = new DateTime(2024, 5, 3);
                vm.AmmountStr = "12,50";
                vm.SelectedCategoryStr = "Restaurante";
                // The payment method is chosen by number and the other pickers by display text;
                // the server copy is checked against the matching ids below.
                vm.SelectedPaymentMethodInt = 4;
                vm.SelectedProjectStr = "Gastos generales";
                vm.ExpenseData.Provider = "Casa Pepe";
                vm.DynamicFields.OfType<TextDynamicFieldViewModel>().Single(f => f.Name == "Motivo").Value = "Visita";
                vm.SelectedCurrencyStr = "US Dollar";
                vm.SaveExpenseCommand.Execute(null);
                return true;
            });
            // Leaving the expense page is the sign that the save passed validation.
            await _app.WaitUntil(() => !(_app.CurrentPage is ExpensePage));

            var expenses = _app.Resolve<IExpenseRepository>();
            await _app.WaitUntil(() => expenses.Select(e => e.Provider == "Casa Pepe" && e.SyncState == Galdetec.App.Core.Synchronization.SynchronizationState.Sync).Any(), 30);
            var local = expenses.Select(e => e.Provider == "Casa Pepe").Single();
            var remote = Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId);
            // The amount typed as "12,50" arrives on the server as the decimal 12.5.
            Assert.Equal(12.5m, (decimal)remote["Ammount"]);
            Assert.Equal(2, (int)remote["CurrencyId"]);
            Assert.Equal(2, (int)remote["CategoryId"]);
            Assert.Equal(4, (int)remote["PaymentTypeId"]);
            Assert.Equal(3, (int)remote["ProjectId"]);
            Assert.Equal(new DateTime(2024, 5, 3), (DateTime)remote["Date"]);
            // The custom text value reaches the server inside the expense's DynamicFieldValues.
            Assert.Contains("Visita", remote["DynamicFieldValues"].ToString());

            // Edit: tap it in the list, change the amount, save; the PUT reaches the server.
            _app.OnUi(() => { List().NavigateToExpense(local); return true; });
            page = await _app.WaitForPage<ExpensePage>();
            vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            // Waits until the stored amount has been loaded into the page before replacing it.
            await _app.WaitUntil(() => !string.IsNullOrEmpty(vm.AmmountStr));
            _app.OnUi(() => { vm.AmmountStr = "20,00"; vm.SaveExpenseCommand.Execute(null); return true; });
            // Polls the server's copy until the edited amount is there, which shows that the
            // update was sent.
            await _app.WaitUntil(() => (decimal)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["Ammount"] == 20m, 30);

            // Edited again at once: the second PUT reaches the server too.
            _app.OnUi(() => { List().NavigateToExpense(expenses.Select(e => e.Id == local.Id).Single()); return true; });
            page = await _app.WaitForPage<ExpensePage>();
            vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            await _app.WaitUntil(() => !string.IsNullOrEmpty(vm.AmmountStr));
            _app.OnUi(() => { vm.AmmountStr = "30,00"; vm.SaveExpenseCommand.Execute(null); return true; });
            await _app.WaitUntil(() => (decimal)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["Ammount"] == 30m, 30);

            // Delete from the detail: the confirmation is shown as a dialog and its accept tapped.
            _app.OnUi(() => { List().NavigateToExpense(expenses.Select(e => e.Id == local.Id).Single()); return true; });
            page = await _app.WaitForPage<ExpensePage>();
            vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            _app.OnUi(() => { vm.DeleteExpenseCommand.Execute(null); return true; });
            var accept = Galdetec.App.Helpers.LiteralsHelper.GetLiteral("SavedExpensesPage_Accept");
            // TapDialog is given the accept text, so it presses that button and returns the dialog
            // it closed.
            var dialog = await _app.TapDialog(accept);
            Assert.Equal(Galdetec.App.Helpers.LiteralsHelper.GetLiteral("SavedExpensesPage_ConfirmDelete"), dialog.Message);
            // The confirmation offers accept then cancel, in that order.
            Assert.Equal(new[] { accept, Galdetec.App.Helpers.LiteralsHelper.GetLiteral("SavedExpensesPage_Cancel") }, dialog.Buttons);
            // Deleting marks the server's copy as removed; the test waits for that flag to be set
            // there.
            await _app.WaitUntil(() => (bool)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["IsRemoved"], 30);
            // No dialog may remain open after the confirmation is handled.
            Assert.Null(Android.App.ActivityHost.Dialog);
        }

    }

    /// <summary>
    /// A custom VAT breakdown entered on a new expense, stored with it and sent.
    /// </summary>
    public class CustomVatTests : UploadTestsBase, IDisposable
    {
        // The seed has no 0 % rate; one is added for the restaurant category and removed afterwards.
        readonly JObject _exempt = JObject.Parse("{ id: 9, name: 'IVA exento', code: 'E0', active: true, deleted: false, categoryIds: [2], defaultCategoryIds: [], periods: [ { percentage: 0, startDate: '2012-09-01T00:00:00' } ] }");

        /// <summary>
        /// xUnit builds a new instance for each test, so the rate is added before each test and
        /// removed after it.
        /// </summary>
        public CustomVatTests() => Rates().Add(_exempt);

        /// <summary>
        /// Because the class lists IDisposable again, this method receives the interface call; it
        /// removes the added rate before running the base cleanup.
        /// </summary>
        public new void Dispose()
        {
            _exempt.Remove();
            base.Dispose();
        }

        /// <summary>
        /// The custom VAT rates in the server seed that sign-in synchronizes into the app.
        /// </summary>
        static JArray Rates() => (JArray)AppHarness.Server.Services.GetRequiredService<Store>().Seed["Masters"]["CustomVATRate"];

        [Fact]
        public async Task BreakdownIsCheckedStoredWithTheExpenseAndSent()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            _app.OnUi(() => { Menu().ManualExpenseCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<ExpensePage>();
            var vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            _app.OnUi(() =>
            {
                vm.Date = new DateTime(2024, 5, 3);
                vm.AmmountStr = "12,10";
                vm.SelectedCategoryStr = "Restaurante";
                vm.ExpenseData.Provider = "Bar IVA";
                return true;
            });
            // The custom VAT entry is only expected to be offered for a category that has custom
            // rates, as the restaurant one does.
            Assert.True(_app.OnUi(() => vm.CustomVatVisible));
            _app.OnUi(() => { vm.EditCustomVatCommand.Execute(null); return true; });
            var vatPage = await _app.WaitForPage<CustomVatPage>();
            var vat = _app.OnUi(() => (CustomVatViewModel)vatPage.BindingContext);
            // Five rates are expected for the category, including the added exempt one.
            await _app.WaitUntil(() => _app.OnUi(() => vat.AvailableCustomVatRates?.Count == 5));
            CustomVatRateView Rate(string name) => vat.AvailableCustomVatRates.Single(r => r.RateName == name);
            // The deductible switch shows the picture of its state.
            Assert.Equal(_app.OnUi(() => vat.DeductibleRate) ? "toggle_on" : "toggle_off",
                _app.OnUi(() => ((FileImageSource)((Image)StartTests.Descendants(vatPage).OfType<Galdetec.App.Components.Toggle>().Single().Children.Single()).Source).File));

            // Harmless mistake: an amount on the 0 % rate.
            _app.OnUi(() => { Rate("IVA exento").TaxAmountStr = "1.00"; vat.AddVatRatesCommand.Execute(null); return true; });
            await WaitForToast("InternationalVAT_ZeroPercentageWithAmount");
            // Amounts that do not add up to the expense's amount.
            _app.OnUi(() => { Rate("IVA exento").TaxAmountStr = null; Rate("IVA general").TaxAmountStr = "1.00"; vat.AddVatRatesCommand.Execute(null); return true; });
            await WaitForToast("InternationalVAT_NotValidVATAmounts");
            Assert.Same(vatPage, _app.CurrentPage);

            // 10 at 21 % plus its 2,10 of tax make the 12,10 (the default rate's share is cleared).
            _app.OnUi(() => { vat.AvailableCustomVatRates.ForEach(r => r.TaxAmountStr = null); Rate("IVA general").TaxAmountStr = "2.10"; vat.AddVatRatesCommand.Execute(null); return true; });
            await _app.WaitForPage<ExpensePage>();
            _app.OnUi(() => { vm.SaveExpenseCommand.Execute(null); return true; });

            var expenses = _app.Resolve<IExpenseRepository>();
            await _app.WaitUntil(() => expenses.Select(e => e.Provider == "Bar IVA" && e.SyncState == Galdetec.App.Core.Synchronization.SynchronizationState.Sync).Any(), 30);
            var local = expenses.Select(e => e.Provider == "Bar IVA").Single();
            var sent = (JArray)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["CustomVATRateAmounts"];
            // A single rate amount is sent, with the rate id and the 2.10 entered.
            Assert.Equal((1, 2.10m), ((int)sent.Single()["CustomVATRateId"], (decimal)sent.Single()["Amount"]));
            // Entering a breakdown with tax does not mark the expense as VAT exempt.
            Assert.False((bool)Expenses().Single(e => (string)e["ExternalId"] == local.ExternalId)["VATExempt"]);
            // Stored at save under the local id; the next pull stores the server's copy under the server id.
            _app.OnUi(() => { List().RefreshCommand.Execute(null); return true; });
            var amounts = _app.Resolve<ICustomVATRateAmountRepository>();
            // Waits for the pulled copy, matched by ExternalId, to appear in the local rate-amount
            // store.
            await _app.WaitUntil(() => amounts.Select(a => a.ExternalId == local.ExternalId).Any(), 30);
            var stored = amounts.Select(a => a.ExternalId == local.ExternalId).Single();
            Assert.Equal((1, 2.10m), (stored.CustomVATRateId, stored.Amount));
        }
    }
    /// <summary>
    /// The expense list filtered by payment type and reset, refreshed online and offline.
    /// </summary>
    public class ExpenseListTests : UploadTestsBase
    {
        [Fact]
        public async Task ListIsFilteredByPaymentTypeResetAndRefreshedFromTheServer()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var list = List();
            // The list holds groups when grouped and plain items when flat; both are flattened,
            // entries without a summary are dropped, and the providers are returned.
            string[] Shown() => _app.OnUi(() => list.MenuItemExpenseData.SelectMany(i => i is IGrouping<bool, MenuItemSummarizedExpense> g ? g.Cast<object>() : new[] { i })
                .OfType<MenuItemSummarizedExpense>().Where(i => i.SummarizedExpense != null).Select(i => i.SummarizedExpense.Provider).ToArray());
            await _app.WaitUntil(() => Shown().Contains("Restaurante El Puerto"));

            // Opens the filter page, checks only the given payment type and applies it; with apply
            // false it resets and then applies, and with reload true the list reloads while the
            // page is open.
            async Task Filter(string paymentType, bool apply, bool reload = false)
            {
                _app.OnUi(() => { list.FilterExpensesCommand.Execute(null); return true; });
                var page = await _app.WaitForPage<ExpenseFiltersPage>();
                var filters = _app.OnUi(() => (ExpenseFiltersViewModel)page.BindingContext);
                // The page must show all five payment types before any choice is made.
                await _app.WaitUntil(() => _app.OnUi(() => filters.ExpenseFiltersCandidates?.PaymentTypeFilters.Count == 5));
                if (reload)
                {
                    // The list loads again while the filter page is open (a synchronization ends).
                    var opened = _app.OnUi(() => list.ExpenseFiltersSelected);
                    // LoadData is called again until the list's selected-filters object changes,
                    // the way a finished synchronization reloads it.
                    await _app.WaitUntil(() => { list.LoadData(); return list.ExpenseFiltersSelected != opened; });
                }
                _app.OnUi(() =>
                {
                    // The previous choice comes back checked; the user swaps it for this one.
                    filters.ExpenseFiltersCandidates.PaymentTypeFilters.ForEach(f => f.IsChecked = f.ItemName == paymentType);
                    (apply ? filters.ApplyFiltersCommand : filters.ResetFiltersCommand).Execute(null);
                    return true;
                });
                if (!apply)
                    _app.OnUi(() => { filters.ApplyFiltersCommand.Execute(null); return true; });
                await _app.WaitForPage<SavedExpensesPage>();
            }

            // The company card shows the seeded expense, flat, even after a reload while choosing; cash shows nothing; reset (with a choice made) groups all again.
            await Filter("Tarjeta de empresa", true, true);
            // A filtered list is shown flat, not grouped.
            await _app.WaitUntil(() => !_app.OnUi(() => list.IsGrouped));
            Assert.Contains("Restaurante El Puerto", Shown());
            // Every item shown carries payment type id 2, the one the chosen filter selects.
            Assert.All(_app.OnUi(() => list.MenuItemExpenseData.OfType<MenuItemSummarizedExpense>().ToArray()), i => Assert.Equal(2, i.SummarizedExpense.PaymentTypeId));
            await Filter("Efectivo", true);
            await _app.WaitUntil(() => !Shown().Contains("Restaurante El Puerto"));
            // With reset, the list is grouped again and shows the seeded expense although a choice
            // was checked before resetting.
            await Filter("Efectivo", false);
            await _app.WaitUntil(() => _app.OnUi(() => list.IsGrouped) && Shown().Contains("Restaurante El Puerto"));

            // Harmless mistake: refresh offline.
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            // Declared outside the lock so that finally can restore the provider name.
            JObject remote;
            lock (store.Gate)
            {
                remote = store.List("Expenses").Single(e => (string)e["Provider"] == "Restaurante El Puerto");
                // The server's copy is renamed and touched so that the next refresh returns the
                // new name.
                store.Touch(remote.Set("Provider", "El Puerto Nuevo"));
            }
            try
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
                _app.OnUi(() => { list.RefreshCommand.Execute(null); return true; });
                // Offline, the refresh only shows the check-network toast.
                await WaitForToast("CommonResources_CheckNetwork");
                // The refresh indicator must be turned off after the failed attempt.
                Assert.False(_app.OnUi(() => list.IsRefreshing));
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;

                // Online, the refresh pulls the server's change into the list.
                _app.OnUi(() => { list.RefreshCommand.Execute(null); return true; });
                await _app.WaitUntil(() => Shown().Contains("El Puerto Nuevo"), 30);
            }
            finally
            {
                // Restores network access and the server's provider name, so the seed is unchanged
                // for other tests.
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
                lock (store.Gate)
                    remote.Set("Provider", "Restaurante El Puerto");
            }
        }
    }
    /// <summary>
    /// A picture attached to a new expense, uploaded after the expense's sync, shown and removed.
    /// </summary>
    public class AttachmentTests : UploadTestsBase
    {
        /// <summary>
        /// Counts the images on the server whose owner is 1, read under the store's lock.
        /// </summary>
        static int ImagesOnServer()
        {
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
                return store.List("AttachedImages").Count(a => a.I("_Owner") == 1);
        }

        [Fact]
        public async Task PictureIsAttachedUploadedAfterTheExpenseShownAndRemoved()
        {
            // Taken before the test, since images from other tests may already be in the store;
            // later checks compare against this count.
            var uploadedBefore = ImagesOnServer();
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            _app.OnUi(() => { Menu().ManualExpenseCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<ExpensePage>();
            var vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            _app.OnUi(() =>
            {
                vm.Date = new DateTime(2024, 5, 4);
                vm.AmmountStr = "8,00";
                vm.SelectedCategoryStr = "Restaurante";
                vm.ExpenseData.Provider = "Con adjunto";
                vm.AttachmentsCommand.Execute(null);
                return true;
            });
            var attachPage = await _app.WaitForPage<AttachmentsPage>();
            var attachments = _app.OnUi(() => (AttachmentsViewModel)attachPage.BindingContext);
            // The page starts with one entry in Pictures before anything is added; the counts
            // below are offsets from it.
            await _app.WaitUntil(() => _app.OnUi(() => attachments.Pictures?.Count == 1));

            // Harmless mistake: Delete with nothing selected gives a notice and removes nothing.
            _app.OnUi(() => { attachments.DeleteCommand.Execute(null); return true; });
            Assert.Equal(Galdetec.App.Helpers.LiteralsHelper.GetLiteral("AttachmentsPage_Need_Select_Image"), (await _app.TapDialog()).Message);

            // Add from the gallery: the source selector, then the picker.
            Xamarin.Essentials.MediaPicker.PhotoChooser = () => WriteFile("attached.png", Png(30, 30));
            // Opens the source selector and takes the pick option, as a user would.
            _app.OnUi(() => { attachments.ShowModalCommand.Execute(null); attachments.ImageSourceSelectorPickCaptureCommand.Execute(null); return true; });
            await _app.WaitUntil(() => _app.OnUi(() => attachments.Pictures.Count == 2));

            // A second one, selected and deleted (the confirmation is accepted).
            _app.OnUi(() => { attachments.ShowModalCommand.Execute(null); attachments.ImageSourceSelectorPickCaptureCommand.Execute(null); return true; });
            await _app.WaitUntil(() => _app.OnUi(() => attachments.Pictures.Count == 3));
            // Switches to selection mode, selects the newest picture at index 2 and asks to delete
            // it.
            _app.OnUi(() => { attachments.SelectImagesCommand.Execute(null); attachments.Pictures[2].IsSelected = true; attachments.DeleteCommand.Execute(null); return true; });
            await _app.TapDialog();
            await _app.WaitUntil(() => _app.OnUi(() => attachments.Pictures.Count == 2));

            // View the first.
            _app.OnUi(() => { var p = attachments.Pictures[1]; p.Command.Execute(p.ReloadImageSource); return true; });
            await _app.WaitForPage<ShowImagePage>();
            // Pops the viewer and then the attachments page to get back to the expense.
            _app.OnUi(() => { _app.CurrentPage.Navigation.PopAsync(); return true; });
            await _app.WaitForPage<AttachmentsPage>();
            _app.OnUi(() => { attachPage.Navigation.PopAsync(); return true; });
            await _app.WaitForPage<ExpensePage>();
            _app.OnUi(() => { vm.SaveExpenseCommand.Execute(null); return true; });

            // The expense is posted, then its picture goes to Api/Expense/AttachImage.
            var expenses = _app.Resolve<IExpenseRepository>();
            // The expense must be synchronized first; the picture upload follows it.
            await _app.WaitUntil(() => expenses.Select(e => e.Provider == "Con adjunto" && e.SyncState == Galdetec.App.Core.Synchronization.SynchronizationState.Sync).Any(), 30);
            var local = expenses.Select(e => e.Provider == "Con adjunto").Single();
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            // Waits until the server's image count rises above the count taken at the start.
            await _app.WaitUntil(() => { lock (store.Gate) return store.List("AttachedImages").Count(a => a.I("_Owner") == 1) > uploadedBefore; }, 30);
            var attachedImages = _app.Resolve<IAttachedImageRepository>();
            // The uploaded picture is also recorded locally, linked to the expense by its local
            // Id.
            await _app.WaitUntil(() => attachedImages.Select(a => a.EntityId == local.Id).Any(), 30);
            // Exactly one more image on the server: the picture deleted before saving was never
            // uploaded.
            lock (store.Gate)
                Assert.Equal(uploadedBefore + 1, store.List("AttachedImages").Count(a => a.I("_Owner") == 1));
        }
    }
}
