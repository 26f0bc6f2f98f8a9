/*
 * Tests reconciling company-card movements with expenses. ReconciliationTestsBase records the
 * Expenses list and a deep clone of the seeded card movement when it is constructed. Its Dispose
 * removes every expense added since then and rewrites the card back to its saved properties, so
 * each derived class starts from the same server state. Helpers add a complete card expense on the
 * server before sign-in, open the card movement through its push, open an expense from the saved
 * list, and read the app's local copy. Server objects are read and changed under Store.Gate, since
 * the app's requests change them while a test runs. The derived classes merge a movement with an
 * expense, merge an expense with movements and undo that, choose a justifying expense manually
 * (online only), and attach a PDF receipt.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Enum;
using Galdetec.App.Pages;
using Galdetec.App.ViewModels;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// The seeded card transaction card-0001 is opened from its push, then reconciled.
    /// </summary>
    public abstract class ReconciliationTestsBase : IDisposable
    {
        protected readonly AppHarness _app = new AppHarness();
        protected readonly string _provider = "Taxi " + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Field initializers run for each test instance, so this snapshot is taken before the test
        /// adds anything; it holds references, which Dispose compares with Contains.
        /// </summary>
        private readonly JObject[] _before = Store.List("Expenses").ToArray();
        /// <summary>
        /// Deep-cloned so that later changes to the live card object leave the saved copy as it
        /// was.
        /// </summary>
        private readonly JObject _card = (JObject)Card().DeepClone();

        protected static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        public void Dispose()
        {
            lock (Store.Gate)
            {
                // Keeps only the expense objects that were in the snapshot, removing every one
                // added during the test.
                Store.List("Expenses").RemoveAll(e => !_before.Contains(e));
                // The seeded card transaction goes back to how it was, for the next class.
                var card = Card();
                // The live object is emptied and refilled rather than replaced, so every holder of
                // this same JObject, the server's list included, sees the restored state.
                card.RemoveAll();
                foreach (var property in _card.Properties())
                {
                    card.Add(new JProperty(property));
                }
                Store.Touch(card);
            }
            // Clears the photo chooser MergeBankMovementWithExpenseTests sets, so later tests do
            // not pick its file.
            Xamarin.Essentials.MediaPicker.PhotoChooser = null;
            _app.Dispose();
        }

        /// <summary>The card movement on the server (what the push names).</summary>
        protected static JObject Card()
        {
            lock (Store.Gate)
            {
                // Single fails the test if the seeded card movement is missing or present twice.
                return Store.List("Expenses").Single(e => e.S("RepositoryId") == "card-0001");
            }
        }

        /// <summary>A captured, complete expense on the company card, on the server before sign-in.</summary>
        protected JObject AddCardExpense()
        {
            lock (Store.Gate)
            {
                // A fresh ExternalId and the per-test _provider make this expense unique; the
                // merge test later identifies it by that provider.
                var expense = new JObject
                {
                    ["ExternalId"] = Store.NewId().ToString(), ["Provider"] = _provider, ["Date"] = "2024-05-02T20:00:00", ["Ammount"] = 18,
                    ["CurrencyId"] = 1, ["PaymentTypeId"] = 2, ["CategoryId"] = 2,
                    ["ImagePath"] = AppHarness.ServerUrl + "files/taxi"
                };
                // Completed for user 1 before it is added, while still under the gate.
                Api.EnrichExpense(Store, expense, Store.User(1));
                Store.List("Expenses").Add(expense);
                return expense;
            }
        }

        /// <summary>Delivers the card-transaction push and taps it: the movement's ExpensePage.</summary>
        protected async Task<(ExpensePage, ExpenseViewModel)> OpenCardTransaction()
        {
            // The latest seeded card-transaction notification for user 1, pushed and tapped like
            // PushNotificationTests does.
            var n = Store.List("Notifications").Last(x => x.S("action") == "CardTransactionReceivedNotMatch" && x.I("_Owner") == 1);
            (await PushNotificationTests.Push(n)).ContentIntent.Send();
            var page = await _app.WaitForPage<ExpensePage>();
            return (page, _app.OnUi(() => (ExpenseViewModel)page.BindingContext));
        }

        /// <summary>
        /// Taking a Func means the command property is read on the UI thread when the tap runs, not
        /// when the test builds the call.
        /// </summary>
        protected void Tap(Func<System.Windows.Input.ICommand> command) => _app.OnUi(() => { command().Execute(null); return true; });

        /// <summary>Taps the expense in the saved list: its ExpensePage.</summary>
        protected async Task<ExpenseViewModel> OpenExpense(string externalId)
        {
            // Looks for the saved-expenses page anywhere in the detail's navigation stack, since
            // other pages may be pushed above it.
            var list = _app.OnUi(() => (SavedExpensesViewModel)((MasterDetailPage)_app.App.MainPage).Detail.Navigation.NavigationStack
                .First(p => p.BindingContext is SavedExpensesViewModel).BindingContext);
            // Passes the local DTO; if the expense has not reached the local repository yet, Local
            // gives null.
            _app.OnUi(() => { list.NavigateToExpense(Local(externalId)); return true; });
            var page = await _app.WaitForPage<ExpensePage>();
            return _app.OnUi(() => (ExpenseViewModel)page.BindingContext);
        }

        /// <summary>
        /// Reads the app's local repository, ignoring removed rows; SingleOrDefault gives null when
        /// absent and throws on duplicates.
        /// </summary>
        protected Galdetec.App.DTO.Expense Local(string externalId) =>
            _app.Resolve<IExpenseRepository>().Select(e => e.ExternalId == externalId && !e.IsRemoved).SingleOrDefault();
    }

    public class MergeBankMovementWithExpenseTests : ReconciliationTestsBase
    {
        [Fact]
        public async Task TappingAReceiptCapturedInTheAppLinksItToTheMovementOnTheServer()
        {
            // A receipt captured in the app, completed by the user and paid with the company card.
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            // A picture no other test sends: the server refuses a repeated receipt.
            Xamarin.Essentials.MediaPicker.PhotoChooser = () => UploadTestsBase.WriteFile("receipt.png", UploadTestsBase.Png(44, 66));
            var menu = _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);
            // Captured runs the menu's capture command with the chooser above and returns the
            // captured expense, whose ExternalId links the local and server copies.
            var externalId = (await _app.Captured(() => menu.CaptureExpenseCommand)).ExternalId;
            var receipt = await OpenExpense(externalId);
            _app.OnUi(() =>
            {
                receipt.Date = new DateTime(2024, 5, 2);
                receipt.AmmountStr = "42,50";
                receipt.SelectedCategoryStr = "Restaurante";
                receipt.SelectedPaymentMethodInt = 2;
                receipt.ExpenseData.Provider = _provider;
                receipt.SaveExpenseCommand.Execute(null);
                return true;
            });
            JObject expense;
            lock (Store.Gate)
            {
                // The capture must already be on the server here, or Single fails; the wait below
                // rereads this same object until the saved provider arrives, with a longer timeout
                // argument of 30.
                expense = Store.List("Expenses").Single(e => e.S("ExternalId") == externalId);
            }
            await _app.WaitUntil(() => { lock (Store.Gate) { return expense.S("Provider") == _provider; } }, 30);
            // The list pulled down brings the server's copy: ready, and real-time reconcilable for its payment type.
            var list = await _app.WaitForPage<SavedExpensesPage>();
            var listView = _app.OnUi(() => list.FindByName<ListView>("ExpensesListView"));
            // BeginRefresh must set IsRefreshing at once, so the assertion proves the pull started
            // before the wait for it to finish.
            Assert.True(_app.OnUi(() => { listView.BeginRefresh(); return listView.IsRefreshing; }));
            await _app.WaitUntil(() => !listView.IsRefreshing, 30);

            var (_, vm) = await OpenCardTransaction();
            // Real-time reconciliation is offered only because the saved expense now matches the
            // movement's payment type.
            Assert.True(_app.OnUi(() => vm.CanReconcileRealTime));

            Tap(() => vm.ShowItemsToMergeCommand);
            var merge = await _app.WaitForPage<MergeBankMovementWithExpensePage>();
            var mvm = _app.OnUi(() => (MergeBankMovementWithExpenseViewModel)merge.BindingContext);
            // The list fills asynchronously; Single then asserts that only this test's expense is
            // offered for merging.
            await _app.WaitUntil(() => _app.OnUi(() => mvm.ReconciliableExpenses.Any()));
            var item = _app.OnUi(() => mvm.ReconciliableExpenses.Single());
            Assert.Equal(_provider, item.SummarizedExpense.Provider);
            // Selecting the expense performs the merge and returns to the saved list.
            _app.OnUi(() => { mvm.SelectedExpenseData = item; return true; });

            await _app.WaitForPage<SavedExpensesPage>();
            var card = Card();
            // Waits until the server expense lists a linked movement, then checks it is the card,
            // that the card is flagged conciliated, and that the local copy agrees.
            await _app.WaitUntil(() => { lock (Store.Gate) { return expense.A("ConciliatedWithBankMovementsExternalIds").Any(); } });
            Assert.Equal(card.S("ExternalId"), (string)expense.A("ConciliatedWithBankMovementsExternalIds").Single());
            Assert.True(card.B("BankMovementConciliated"));
            Assert.True(Local(card.S("ExternalId")).BankMovementConciliated);
        }
    }

    public class MergeExpenseWithBankMovementsTests : ReconciliationTestsBase
    {
        [Fact]
        public async Task TickedMovementsAreLinkedToTheExpenseAndUndoUnlinksThem()
        {
            // Added before sign-in so the first synchronization brings it into the local
            // repository.
            var expense = AddCardExpense();
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var vm = await OpenExpense(expense.S("ExternalId"));
            await _app.WaitUntil(() => _app.OnUi(() => vm.CanReconcileRealTime));

            Tap(() => vm.ShowItemsToMergeCommand);
            var page = await _app.WaitForPage<MergeExpenseWithBankMovementsPage>();
            var mvm = _app.OnUi(() => (MergeExpenseWithBankMovementsViewModel)page.BindingContext);
            // AvailableMovements stays null until loaded, so the null-conditional check waits for
            // it without throwing.
            await _app.WaitUntil(() => _app.OnUi(() => mvm.AvailableMovements?.Any() == true));
            // Nothing ticked: nothing happens.
            Tap(() => mvm.MergeMovementsWithExpenseCommand);
            // A fixed delay gives any navigation time to happen; the page must still be current
            // with nothing ticked.
            await Task.Delay(300);
            Assert.Same(page, _app.CurrentPage);

            var card = Card();
            // Ticks only the seeded card movement among those available.
            _app.OnUi(() => { mvm.AvailableMovements.Single(m => m.Expense.SummarizedExpense.ExternalId == card.S("ExternalId")).Checked = true; return true; });
            Tap(() => mvm.MergeMovementsWithExpenseCommand);
            await _app.WaitForPage<SavedExpensesPage>();
            await _app.WaitUntil(() => { lock (Store.Gate) { return expense.A("ConciliatedWithBankMovementsExternalIds").Any(); } });
            Assert.True(card.B("BankMovementConciliated"));

            // A save made while the merge's sync still runs is marked unchanged when that sync ends (left as found).
            await Task.Delay(3000);
            // Undo from the toolbar, confirmed: the expense has its own image, so it goes back to pending reconciliation.
            vm = await OpenExpense(expense.S("ExternalId"));
            // Undo asks for confirmation first; TapDialog answers it.
            Tap(() => vm.UndoConciliationCommand);
            await _app.TapDialog();
            await _app.WaitUntil(() => { lock (Store.Gate) { return !expense.A("ConciliatedWithBankMovementsExternalIds").Any(); } });
            Assert.False(card.B("BankMovementConciliated"));
            // The local link rows between the expense and its movements are gone as well.
            Assert.Empty(_app.Resolve<IExpenseBankMovementsRepository>().Select(l => l.ExpenseExternalId == expense.S("ExternalId")));
        }
    }

    public class ConventionalReconciliationTests : ReconciliationTestsBase
    {
        [Fact]
        public async Task AnExistingExpenseChosenManuallyJustifiesTheMovementOnlyOnline()
        {
            var justificant = AddCardExpense();
            JObject movement;
            lock (Store.Gate)
            {
                // A second movement flagged as needing a receipt, with the same amount, currency,
                // payment type and category as the justificant.
                movement = new JObject
                {
                    ["ExternalId"] = Store.NewId().ToString(), ["Provider"] = "Bank " + _provider, ["Date"] = "2024-05-02T20:00:00", ["Ammount"] = 18,
                    ["CurrencyId"] = 1, ["PaymentTypeId"] = 2, ["CategoryId"] = 2, ["IsBankinterConciliation"] = true, ["NeedReceipt"] = true
                };
                Api.EnrichExpense(Store, movement, Store.User(1));
                Store.List("Expenses").Add(movement);
            }
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");

            // "Needs receipt" notice, then "manually" in the image-source modal: the selection page lists the complete expense.
            async Task<ExpenseViewModel> ChooseAndSave()
            {
                var vm = await OpenExpense(movement.S("ExternalId"));
                await _app.WaitUntil(() => vm.NotificationAreaElements?.Any(n => n.NotificationType == NotificationAreaType.NeedReceipt) == true);
                Tap(() => vm.NotificationAreaElements.Single(n => n.NotificationType == NotificationAreaType.NeedReceipt).TapActionCommand);
                // Tapping the notice must open the image-source selector modal, whose manual
                // option leads to the selection page.
                Assert.Equal(FloatingModalTypeEnum.ImageSourceSelector, _app.OnUi(() => vm.ModalType));
                Tap(() => vm.ImageSourceSelectorManuallyCommand);
                var page = await _app.WaitForPage<SelectExpenseToConciliePage>();
                var svm = _app.OnUi(() => (SelectExpenseToConcilieViewModel)page.BindingContext);
                await _app.WaitUntil(() => svm.Expenses.Any());
                var item = _app.OnUi(() => svm.Expenses.Single());
                // Only the justificant is offered, proving the list is limited to matching
                // expenses.
                Assert.Equal(justificant.S("ExternalId"), item.ExternalId);
                _app.OnUi(() => { svm.SelectedExpenseData = item; return true; });
                await _app.WaitForPage<ExpensePage>();
                Tap(() => vm.SaveExpenseCommand);
                await _app.WaitForPage<SavedExpensesPage>();
                return vm;
            }

            // Offline: the check-network notice, and the movement still needs its receipt.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                await ChooseAndSave();
                // The last toast shown must be the check-network notice, not a success.
                Assert.Equal("Toast.show " + Galdetec.App.Helpers.LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), Android.Runtime.RecordedCalls.Snapshot().Last(c => c.StartsWith("Toast.show")));
                // Offline, the local movement still needs its receipt.
                Assert.True(Local(movement.S("ExternalId")).NeedReceipt);
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }

            await ChooseAndSave();
            lock (Store.Gate)
            {
                // Online, the server clears NeedReceipt, records the justificant's ExternalId on
                // the movement and flags the justificant.
                Assert.False(movement.B("NeedReceipt"));
                Assert.Equal(justificant.S("ExternalId"), movement.S("JustificantExternalId"));
                Assert.True(justificant.B("IsJustificant"));
            }
            Assert.True(Local(justificant.S("ExternalId")).IsJustificant);
            Assert.False(Local(movement.S("ExternalId")).NeedReceipt);
        }
    }

    public class BankMovementReceiptTests : ReconciliationTestsBase
    {
        [Fact]
        public async Task APdfTooBigGivesItsNoticeAndAPickedPdfIsUploadedWithTheMovement()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var (_, vm) = await OpenCardTransaction();
            try
            {
                // A 4,000,000-byte file must be refused with the too-big dialog, whose body names
                // a limit of 4; it is answered with Cancel.
                Xamarin.Essentials.FilePicker.FileChooser = () => File("big.pdf", 4000000);
                Tap(() => vm.AddPdfToConciliateCommand);
                var dialog = await _app.TapDialog(Galdetec.App.Helpers.LiteralsHelper.GetLiteral("CommonMobileApp_Cancel"));
                Assert.Equal(Galdetec.App.Helpers.LiteralsHelper.GetLiteral("Modal_PdfTooBigBody").Replace("[LIMIT_SIZE]", "4"), dialog.Message);

                // A 3000-byte file is accepted and attached as the reconciliation image.
                Xamarin.Essentials.FilePicker.FileChooser = () => File("ticket.pdf", 3000);
                Tap(() => vm.AddPdfToConciliateCommand);
                await _app.WaitUntil(() => _app.OnUi(() => vm.ReconciliationImageAttached));
                Tap(() => vm.SaveExpenseCommand);
                var card = Card();
                // Waits for any server expense with an image that lists the card's ExternalId
                // among its linked movements.
                await _app.WaitUntil(() => { lock (Store.Gate) { return Store.List("Expenses").Any(e => e.S("ImagePath") != null && e.A("ConciliatedWithBankMovementsExternalIds").Any(t => (string)t == card.S("ExternalId"))); } }, 30);
                Assert.True(Local(card.S("ExternalId")).BankMovementConciliated);
            }
            finally
            {
                // Resets the chooser even when an assertion fails, so later tests do not pick
                // these files.
                Xamarin.Essentials.FilePicker.FileChooser = null;
            }
        }

        /// <summary>
        /// Writes a file that starts with a PDF header and is padded with spaces to exactly size
        /// bytes, e.g. 3000 gives the 9-byte header plus 2991 spaces. A GUID prefix keeps names
        /// unique in the shared temp folder, and a size below 9 throws when the padding count turns
        /// negative.
        /// </summary>
        private static string File(string name, int size)
        {
            var head = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n");
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galdetec-tests", Guid.NewGuid().ToString("N") + name);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllBytes(path, head.Concat(Enumerable.Repeat((byte)' ', size - head.Length)).ToArray());
            return path;
        }
    }
}
