using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.StandIn;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galdetec.Tests.App
{
    /// <summary>
    /// Job 24: the approver's reports to review, fetched in newer/older batches by UpdatedAt. The employee's report is put in the stand-in
    /// server's state as sent for approval (State 2, first step), as PUT Api/Report/Approve by its
    /// owner leaves it.
    /// </summary>
    public class ReportsToReviewTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public async Task NewerAndOlderBatchesFollowUpdatedAt()
        {
            var first = SeedSentReport("First");
            var second = SeedSentReport("Second");
            await _app.SignInAndSynchronize("approver@galdetec.test", "approver");
            var manager = _app.Resolve<IReportToReviewManager>();
            await _app.WaitUntil(() => manager.GetReportToReviewByExternalId(second) != null);

            // A newer fetch brings a report sent later and drops one no longer waiting.
            var third = SeedSentReport("Third");
            lock (Store.Gate)
            {
                Store.Touch(ServerReport(first).Set("State", 3));
            }
            await _app.OnUiAsync(() => manager.CheckReportsToReview(ReportsToReviewModeEnum.New, false));

            Assert.NotNull(manager.GetReportToReviewByExternalId(third));
            Assert.Null(manager.GetReportToReviewByExternalId(first));
            Assert.Equal(new[] { third, second }, manager.GetReportToReview().Where(r => r.ExternalId >= first).Select(r => r.ExternalId));
        }

        private static Store Store => AppHarness.Server.Services.GetRequiredService<Store>();

        private static JObject ServerReport(int id)
        {
            lock (Store.Gate)
            {
                return Store.List("Reports").First(r => r.Value<int>("ExternalId") == id);
            }
        }

        /// <summary>
        /// The employee's report with one complete expense, as the server holds it once sent for
        /// approval.
        /// </summary>
        private static int SeedSentReport(string name)
        {
            lock (Store.Gate)
            {
                var s = Store;
                var id = s.NewId();
                var expense = new JObject
                {
                    ["ExternalId"] = Guid.NewGuid().ToString(), ["Provider"] = "Taxi", ["Date"] = DateTime.UtcNow.Date, ["Ammount"] = 12.5m,
                    ["CurrencyId"] = 1, ["PaymentTypeId"] = 1, ["CategoryId"] = 2, ["ReportId"] = id, ["IsRemoved"] = false
                };
                Api.EnrichExpense(s, expense, s.User(1));
                s.List("Expenses").Add(s.Touch(expense));
                s.List("Reports").Add(s.Touch(new JObject
                {
                    ["ExternalId"] = id, ["_Owner"] = 1, ["Name"] = name, ["State"] = 2, ["_Step"] = 0, ["WorkflowId"] = 1,
                    ["Date"] = DateTime.UtcNow.Date, ["IsRemoved"] = false
                }));
                return id;
            }
        }
    }
}
