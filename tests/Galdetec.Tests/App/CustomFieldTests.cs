/*
 * Drives the app's expense page end to end against an in-process server store to check three kinds
 * of custom field: table rows, combined rows and web-service lookups, both single and list. Most
 * tests build a new hotel expense with NewHotelExpense and fill one field through that field's own
 * page, with every UI step run through _app.OnUi. SaveAndSend then waits for the expense to be
 * synchronized and checks that the value the server received equals the one stored locally.
 * Reopened opens the expense again from the list and reads what the field shows, which proves the
 * value survives storage. The combined-values test skips the page: it changes the server seed
 * before signing in and builds view models directly through the factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// The table, combined and web-service custom fields of a hotel expense, filled from
    /// the expense page, stored with the expense and sent with it.
    /// </summary>
    public class CustomFieldTests : UploadTestsBase
    {
        [Fact]
        public async Task TableRowsAreCheckedStoredWithTheExpenseAndSent()
        {
            var vm = await NewHotelExpense("Hotel con asistentes");
            var table = _app.OnUi(() => vm.DynamicFields.OfType<TableDynamicFieldViewModel>().Single());
            _app.OnUi(() => { table.SelectedCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<TableRowsDynamicFieldPage>();
            var rows = _app.OnUi(() => (TableRowsDynamicFieldViewModel)page.BindingContext);
            // The row page lists one record per column cell, so two records are one row of two
            // columns; the test waits until that first row has loaded.
            await _app.WaitUntil(() => rows.Records.Count == 2);

            // Harmless mistake: the required name left blank.
            _app.OnUi(() =>
            {
                // Only the second cell of the first row (the company column) is filled, so the
                // required first cell stays empty and the save must be refused.
                rows.Records[1].Value = "Acme";
                rows.SaveRecordsCommand.Execute(null);
                return true;
            });
            // TapDialog returns the dialog it closed; the save must show the required-records
            // message and leave the row page open.
            Assert.Equal(Galdetec.App.Helpers.LiteralsHelper.GetLiteral("ManualExpensePage_RequiredRecordsInDynamicFieldsText"), (await _app.TapDialog()).Message);
            Assert.Same(page, _app.CurrentPage);

            // Two rows, the second's optional company left blank.
            _app.OnUi(() =>
            {
                // Cells are laid out row by row: indexes 0 and 1 are row one, and the insert adds
                // indexes 2 and 3 for row two. Index 2 is therefore row two's name, and its
                // company at index 3 stays blank.
                rows.Records[0].Value = "Ana";
                rows.InsertRecordsCommand.Execute(null);
                rows.Records[2].Value = "Luis";
                rows.SaveRecordsCommand.Execute(null);
                return true;
            });
            await _app.WaitForPage<ExpensePage>();
            // RecordsCount counts rows, not cells: four cells give 2.
            Assert.Equal(2, _app.OnUi(() => table.RecordsCount));

            var sent = await SaveAndSend(vm, "Hotel con asistentes", 8);
            // The value sent is an object keyed by 1-based row number; each column holds an array
            // of the cell value and a flag, '1' for the name column the save required and '0' for
            // the company column. The blank optional cell goes out as null. Both sides are parsed
            // and printed so quote style does not matter.
            Assert.Equal(JObject.Parse("{'1':{'Nombre':['Ana','1'],'Empresa':['Acme','0']},'2':{'Nombre':['Luis','1'],'Empresa':[null,'0']}}").ToString(), JObject.Parse(sent.S("value")).ToString());
            Assert.Equal(2, await Reopened<TableDynamicFieldViewModel, int>("Hotel con asistentes", f => f.RecordsCount));
        }

        [Fact]
        public async Task CombinedRowIsFilledStoredWithTheExpenseAndSent()
        {
            var vm = await NewHotelExpense("Hotel desglosado");
            var combined = _app.OnUi(() => vm.DynamicFields.OfType<CombinedDynamicFieldViewModel>().Single());
            _app.OnUi(() => { combined.SelectedCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<CombinedRowsDynamicFieldPage>();
            var rows = _app.OnUi(() => (CombinedRowsDynamicFieldViewModel)page.BindingContext);
            // The combined page opens with a single row to fill.
            await _app.WaitUntil(() => rows.CombinedDFRecordRow.Count == 1);
            var heard = new List<string>();
            ((INotifyPropertyChanged)combined).PropertyChanged += (sender, e) => heard.Add(e.PropertyName);
            _app.OnUi(() =>
            {
                ((TextDynamicFieldViewModel)rows.CombinedDFRecordRow[0].DynamicFieldViewModel.Single()).Value = "Cena de equipo";
                rows.SaveRecordsCommand.Execute(null);
                return true;
            });
            await _app.WaitForPage<ExpensePage>();
            Assert.Equal(1, _app.OnUi(() => combined.RecordsCount));
            // The page, listening as bindings do, hears the new records text.
            Assert.Contains(nameof(CombinedDynamicFieldViewModel.RecordsText), heard);

            // The combined value is a JSON array with one object per entered value; Single also
            // checks that exactly one was written.
            var sent = (JObject)JArray.Parse((await SaveAndSend(vm, "Hotel desglosado", 9)).S("value")).Single();
            // The only value belongs to source 1 and to record 1, so record numbers start at 1.
            Assert.Equal(("Cena de equipo", 1, 1), (sent.S("Value"), sent.I("DynamicFieldSourceId"), sent.I("ArrayElementNumber")));
            Assert.Equal("Cena de equipo", await Reopened<CombinedDynamicFieldViewModel, string>("Hotel desglosado", f => f.CombinedDFRowsValues.Single().Value));
        }

        [Fact]
        public async Task CombinedValuesCountStartedRecordsAndAreWrittenAsStrictJson()
        {
            // Three rows a record for the time of this test: the seed's one and two more.
            var records = (JArray)((JArray)AppHarness.Server.Services.GetRequiredService<Store>().Seed["Masters"]["DynamicField"]).Single(f => (int)f["id"] == 9)["records"];
            // Two more sources of text type for the same combined field, giving three per record
            // once synchronized.
            var added = new[] { JObject.Parse("{ Id: 4, Name: 'Noches', IsRequired: false, DynamicFieldSourceId: 1, Type: 1 }"), JObject.Parse("{ Id: 5, Name: 'Notas', IsRequired: false, DynamicFieldSourceId: 1, Type: 1 }") };
            records.Add(added[0]);
            records.Add(added[1]);
            try
            {
                // Sign-in synchronizes the masters, so the app keeps the extra records after the
                // seed is restored.
                await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            }
            finally
            {
                // Removed in finally so other tests see the unchanged seed even when sign-in
                // fails.
                added[0].Remove();
                added[1].Remove();
            }
            var profileId = _app.OnUi(() => _app.Resolve<Galdetec.App.Managers.Interfaces.IProfileManager>().GetActiveProfile().IdMaster);
            var desglose = _app.OnUi(() => _app.Resolve<Galdetec.App.Managers.Interfaces.IDynamicFieldManager>().GetDynamicField(profileId, 9));
            // Builds the combined view model from a stored value holding one CombinedRecordValue
            // per given type, all from source 1 with the same text.
            CombinedDynamicFieldViewModel Stored(DynamicField definition, params DynamicFieldTypeEnum[] types) => _app.OnUi(() =>
                (CombinedDynamicFieldViewModel)_app.Resolve<IDynamicFieldViewModelFactory>().GetViewModel(definition, new DynamicFieldValue
                {
                    DynamicFieldId = definition.Id,
                    Value = JsonConvert.SerializeObject(types.Select(t => new CombinedRecordValue { DynamicFieldSourceType = t, DynamicFieldSourceId = 1, Value = "Cena" }))
                }, false, true));
            var text = DynamicFieldTypeEnum.TextBoxText;

            // A started record counts as one.
            Assert.Equal(1, Stored(desglose, text).RecordsCount);
            // Seven values over three sources per record: two full records take six and the
            // seventh starts a third, so the count is 3.
            Assert.Equal(3, Stored(desglose, text, text, text, text, text, text, text).RecordsCount);
            // A value of unset type is left out, and no comma is left behind it.
            var written = _app.OnUi(() => Stored(desglose, text, DynamicFieldTypeEnum.Default).GetDynamicFieldValue().Value);
            // System.Text.Json rejects trailing commas by default, so a comma left behind by the
            // skipped value would make this parse fail.
            Assert.Equal(1, System.Text.Json.JsonDocument.Parse(written).RootElement.GetArrayLength());
            // A combined field with no rows keeps its values in the first record.
            var noRows = new DynamicField { Id = 12, Name = "Desglose sin filas", Type = DynamicFieldTypeEnum.Combined };
            written = _app.OnUi(() => Stored(noRows, text).GetDynamicFieldValue().Value);
            // Even without rows, the single written value carries record number 1.
            Assert.Equal(1, ((JObject)JArray.Parse(written).Single()).I("ArrayElementNumber"));
        }

        [Fact]
        public async Task WebServiceValueIsSearchedStoredWithTheExpenseAndSent()
        {
            var vm = await NewHotelExpense("Hotel proveedor");
            var field = _app.OnUi(() => vm.DynamicFields.OfType<WebServiceDynamicFieldViewModel>().Single());
            _app.OnUi(() => { field.SelectedCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<AutoCompletePage>();
            var search = _app.OnUi(() => (AutoCompleteViewModel)page.BindingContext);

            // Offline the search only tells the user to connect.
            try
            {
                // Network access is forced off here and restored in finally, so later steps and
                // tests run online.
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
                _app.OnUi(() => { search.Text = "Bod"; return true; });
                await WaitForToast("CommonMobileApp_NeedInternetConnection");
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }

            // Online the server's items matching the text come back; the user taps one.
            _app.OnUi(() => { search.Text = "Bode"; return true; });
            // Items may stay null until the first response arrives, hence the null check inside
            // the wait.
            await _app.WaitUntil(() => search.Items?.Any(i => i.Name == "Bodegas Norte") == true, 30);
            // The search text filters on the server side: an item that does not match "Bode" must
            // not be listed.
            Assert.DoesNotContain(_app.OnUi(() => search.Items.ToArray()), i => i.Name == "Acme Catering");
            _app.OnUi(() => { search.AcceptCommand.Execute(search.Items.Single(i => i.Name == "Bodegas Norte")); return true; });
            await _app.WaitForPage<ExpensePage>();
            Assert.Equal("Bodegas Norte", _app.OnUi(() => field.Value));

            var sent = await SaveAndSend(vm, "Hotel proveedor", 10);
            // Both the shown name and its code are sent for the chosen item.
            Assert.Equal(("Bodegas Norte", "BNOR"), (sent.S("value"), sent.S("codeValue")));

            // The server's copy, changed there, comes back with the expense on the next refresh.
            var store = AppHarness.Server.Services.GetRequiredService<Store>();
            // The server store is shared with the request handlers, so changes to it are made
            // under store.Gate.
            lock (store.Gate)
            {
                var remote = store.List("Expenses").Single(e => e.S("Provider") == "Hotel proveedor");
                remote.A("DynamicFieldValues").Cast<JObject>().Single(v => v.I("dynamicFieldId") == 10).Set("value", "Acme Catering").Set("codeValue", "ACAT");
                // Touch is called on the changed expense so that the next refresh returns it.
                store.Touch(remote);
            }
            _app.OnUi(() => { List().RefreshCommand.Execute(null); return true; });
            var values = _app.Resolve<IDynamicFieldValueRepository>();
            // Waits on the local repository rather than the page, since the refresh stores values
            // in the background.
            await _app.WaitUntil(() => values.Select(v => v.DynamicFieldId == 10 && v.Value == "Acme Catering").Any(), 30);
            Assert.Equal("Acme Catering", await Reopened<WebServiceDynamicFieldViewModel, string>("Hotel proveedor", f => f.Value));
        }

        [Fact]
        public async Task WebServiceListGetsSearchedValuesStoredWithTheExpenseAndSent()
        {
            var vm = await NewHotelExpense("Hotel con salas");
            var field = _app.OnUi(() => vm.DynamicFields.OfType<WebServiceListDynamicFieldViewModel>().Single());
            _app.OnUi(() => { field.SelectedCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<AutoCompleteListPage>();
            var list = _app.OnUi(() => (AutoCompleteListViewModel)page.BindingContext);
            // Each pass opens a search from the list page, searches "Sala", which returns both
            // rooms, accepts one room and comes back to the list.
            foreach (var name in new[] { "Sala Norte", "Sala Sur" })
            {
                _app.OnUi(() => { list.InsertCommand.Execute(null); return true; });
                var searchPage = await _app.WaitForPage<AutoCompletePage>();
                var search = _app.OnUi(() => (AutoCompleteViewModel)searchPage.BindingContext);
                _app.OnUi(() => { search.Text = "Sala"; return true; });
                // Exactly two items must match before the choice is made, so Single below finds
                // the wanted one.
                await _app.WaitUntil(() => search.Items?.Count == 2, 30);
                _app.OnUi(() => { search.AcceptCommand.Execute(search.Items.Single(i => i.Name == name)); return true; });
                await _app.WaitForPage<AutoCompleteListPage>();
            }
            _app.OnUi(() => { list.SaveCommand.Execute(null); return true; });
            await _app.WaitForPage<ExpensePage>();
            Assert.Equal(2, _app.OnUi(() => field.RecordsCount));

            var sent = await SaveAndSend(vm, "Hotel con salas", 11);
            // A list field sends its names and codes as JSON array strings, in the order they were
            // added.
            Assert.Equal(("[\"Sala Norte\",\"Sala Sur\"]", "[\"SNOR\",\"SSUR\"]"), (sent.S("value"), sent.S("codeValue")));
            Assert.Equal(2, await Reopened<WebServiceListDynamicFieldViewModel, int>("Hotel con salas", f => f.RecordsCount));
        }

        /// <summary>
        /// A new manual expense in the hotel category, whose custom fields include the three kinds.
        /// </summary>
        private async Task<ExpenseViewModel> NewHotelExpense(string provider)
        {
            // Signing in synchronizes the masters, which supplies the categories and custom-field
            // definitions used below.
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            _app.OnUi(() => { Menu().ManualExpenseCommand.Execute(null); return true; });
            var page = await _app.WaitForPage<ExpensePage>();
            var vm = _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
            _app.OnUi(() =>
            {
                vm.Date = new DateTime(2024, 5, 6);
                // The amount is typed with a comma as decimal separator.
                vm.AmmountStr = "95,00";
                // Choosing the hotel category is what loads its custom fields onto the page.
                vm.SelectedCategoryStr = "Hotel";
                vm.ExpenseData.Provider = provider;
                return true;
            });
            // The table field appearing is taken as the sign that the category's custom fields
            // have loaded.
            await _app.WaitUntil(() => vm.DynamicFields?.OfType<TableDynamicFieldViewModel>().Any() == true);
            return vm;
        }

        /// <summary>
        /// Saves the expense; once synchronized, the field's value is stored locally with it and
        /// returns the value the server received.
        /// </summary>
        private async Task<JObject> SaveAndSend(ExpenseViewModel vm, string provider, int fieldId)
        {
            _app.OnUi(() => { vm.SaveExpenseCommand.Execute(null); return true; });
            var expenses = _app.Resolve<IExpenseRepository>();
            // Waits up to 30 for the local copy to reach the Sync state, which means the server
            // has accepted the expense.
            await _app.WaitUntil(() => expenses.Select(e => e.Provider == provider && e.SyncState == Galdetec.App.Core.Synchronization.SynchronizationState.Sync).Any(), 30);
            var local = expenses.Select(e => e.Provider == provider).Single();
            // The server's copy is found by the ExternalId it shares with the local expense, then
            // narrowed to the one field's value.
            var sent = Expenses().Single(e => e.S("ExternalId") == local.ExternalId).A("DynamicFieldValues").Cast<JObject>().Single(v => v.I("dynamicFieldId") == fieldId);
            // The locally stored value for the same field and expense; Single fails if the save
            // stored it twice.
            var stored = _app.Resolve<IDynamicFieldValueRepository>().Select(v => v.DynamicFieldId == fieldId && v.ExternalId == local.ExternalId).Single();
            Assert.Equal(sent.S("value"), stored.Value);
            return sent;
        }

        /// <summary>
        /// The expense tapped again in the list: what its field shows.
        /// </summary>
        private async Task<T> Reopened<TField, T>(string provider, Func<TField, T> shown)
        {
            var expenses = _app.Resolve<IExpenseRepository>();
            _app.OnUi(() => { List().NavigateToExpense(expenses.Select(e => e.Provider == provider).Single()); return true; });
            // Waits until the current page is an expense page whose fields include the requested
            // kind, since they load after navigation.
            await _app.WaitUntil(() => _app.CurrentPage is ExpensePage page && ((ExpenseViewModel)page.BindingContext).DynamicFields?.OfType<TField>().Any() == true);
            return _app.OnUi(() => shown(((ExpenseViewModel)_app.CurrentPage.BindingContext).DynamicFields.OfType<TField>().Single()));
        }
    }
}
