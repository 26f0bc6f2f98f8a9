using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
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
    /// Reports (jobs 18 to 23): create, list and delete, add and remove expenses, edit, send for
    /// approval and recover, through the view models the pages bind.
    /// </summary>
    public class ReportTests : IDisposable
    {
        private const string Employee = "employee@galdetec.test";
        private readonly AppHarness _app = new AppHarness();
        private readonly ToastWriter _toasts = new ToastWriter(Console.Out);

        public ReportTests()
        {
            Console.SetOut(_toasts);
        }

        public void Dispose()
        {
            Console.SetOut(_toasts.Inner);
            _app.Dispose();
        }

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        [Fact]
        public async Task CreateReportManuallyWithAnExpenseThenDeleteItWhenTheProfileMayNot()
        {
            var expenseId = AddServerExpense(DateTime.UtcNow.AddDays(-1));
            var name = "Manual " + Guid.NewGuid().ToString("N").Substring(0, 6);
            lock (Store.Gate)
            {
                Store.User(1)["CanDeleteReport"] = false;
            }
            try
            {
                await _app.SignInAndSynchronize(Employee, "employee");
            }
            finally
            {
                lock (Store.Gate)
                {
                    Store.User(1)["CanDeleteReport"] = true;
                }
            }

            Execute(Menu.NewReportCommand);
            var vm = (NewReportViewModel)(await _app.WaitForPage<NewReportPage>()).BindingContext;
            await _app.WaitUntil(() => !string.IsNullOrEmpty(vm.ReportName));

            // Harmless mistake: a blank name.
            _app.OnUi(() => vm.ReportName = " ");
            Execute(vm.SaveCommand);
            Assert.True(_app.OnUi(() => vm.ReportNameEmptyRequired));
            Assert.Contains(Literal("ManualExpensePage_RequiredEmptyFields"), _toasts.Shown);

            _app.OnUi(() => vm.ReportName = name);
            _app.OnUi(() => vm.SelectedReportRuleStr = "Gastos del mes");
            Execute(vm.AddExpensesCommand);
            var add = (AddExpensesToReportViewModel)(await _app.WaitForPage<AddExpensesToReportPage>()).BindingContext;
            await _app.WaitUntil(() => add.AvailableExpenses.Any(x => x.Expense.SummarizedExpense.ExternalId == expenseId));
            _app.OnUi(() => add.SelectedExpenseData = add.AvailableExpenses.First(x => x.Expense.SummarizedExpense.ExternalId == expenseId));
            Execute(add.AddExpensesToReportCommand);
            await _app.WaitForPage<NewReportPage>();
            Execute(vm.SaveCommand);

            var report = await ServerReport(name);
            Assert.Equal(1, report.I("State"));
            await WaitForServer(() => ServerExpense(expenseId).I("ReportId") == report.I("ExternalId"));
            await _app.WaitUntil(() => LocalReport(name)?.ExternalId == report.I("ExternalId"));
            Assert.Equal(ReportStateEnum.Open, _app.OnUi(() => LocalReport(name).State));

            // Job 19, harmless mistake: the profile may not delete reports.
            var list = await OpenReportList(name);
            var item = _app.OnUi(() => list.MenuItemReportsData.First(r => r.Report.Name == name));
            Execute(item.DeleteReportCommand, item);
            Assert.Contains(Literal("SavedReportsPage_CannotDeleteReport"), _toasts.Shown);
            Assert.NotNull(_app.OnUi(() => LocalReport(name)));
        }

        private async Task<SavedReportViewModel> OpenReportList(string name)
        {
            Execute(Menu.SavedReportsCommand);
            var list = (SavedReportViewModel)(await _app.WaitForPage<SavedReportPage>()).BindingContext;
            await _app.WaitUntil(() => list.MenuItemReportsData.Any(r => r.Report.Name == name));
            return list;
        }

        private MenuViewModel Menu => _app.OnUi(() => (MenuViewModel)((MasterDetailPage)_app.App.MainPage).Master.BindingContext);

        private void Execute(ICommand command, object parameter = null) => _app.OnUi(() => { command.Execute(parameter); return true; });

        private string Literal(string key) => _app.OnUi(() => LiteralsHelper.GetLiteral(key));

        private Galdetec.App.DTO.Report LocalReport(string name) =>
            _app.Resolve<IReportRepository>().FirstOrDefault(r => r.Name == name && !r.IsRemoved);

        /// <summary>A complete (Ready) expense of the employee, as the server holds one after it was sent.</summary>
        private static string AddServerExpense(DateTime date)
        {
            var s = Store;
            lock (s.Gate)
            {
                var e = new JObject
                {
                    ["ExternalId"] = s.NewId().ToString(), ["Provider"] = "Taxi " + Guid.NewGuid().ToString("N").Substring(0, 6), ["Date"] = date,
                    ["Ammount"] = 25.5m, ["CurrencyId"] = 1, ["PaymentTypeId"] = 1, ["CategoryId"] = 4, ["Source"] = 1
                };
                Api.EnrichExpense(s, e, s.User(1));
                s.Touch(e);
                s.List("Expenses").Add(e);
                return e.S("ExternalId");
            }
        }

        private static JObject ServerExpense(string externalId)
        {
            lock (Store.Gate)
            {
                return Store.List("Expenses").First(e => e.S("ExternalId") == externalId);
            }
        }

        private static async Task<JObject> ServerReport(string name)
        {
            JObject report = null;
            await WaitForServer(() => (report = Store.List("Reports").FirstOrDefault(r => r.S("Name") == name && !r.B("IsRemoved"))) != null);
            return report;
        }

        private static async Task WaitForServer(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                lock (Store.Gate)
                {
                    if (condition())
                    {
                        return;
                    }
                }
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("The server did not reach the expected state.");
                }
                await Task.Delay(50);
            }
        }

        /// <summary>Records the toasts the Android stand-in prints, passing everything on.</summary>
        private sealed class ToastWriter : TextWriter
        {
            private readonly List<string> _shown = new List<string>();

            public ToastWriter(TextWriter inner) => Inner = inner;

            public TextWriter Inner { get; }

            public List<string> Shown
            {
                get
                {
                    lock (_shown)
                    {
                        return _shown.ToList();
                    }
                }
            }

            public override Encoding Encoding => Inner.Encoding;

            public override void Write(char value) => Inner.Write(value);

            public override void WriteLine(string value)
            {
                if (value != null && value.StartsWith("I/Toast: "))
                {
                    lock (_shown)
                    {
                        _shown.Add(value.Substring("I/Toast: ".Length));
                    }
                }
                Inner.WriteLine(value);
            }
        }
    }
}
