/*
 * Builds an AutoMapper mapper from the HttpMappers profile and checks what survives the trip out
 * to the API and back. A DTO is mapped to its API model, serialized and deserialized with
 * Newtonsoft.Json, and then mapped into a DTO, an API model or a data entity. Because each test
 * crosses real JSON, both the mapping rules and the models' JSON property names are covered.
 * Expenses, reports and advances are each checked in the direction the jobs send them and in the
 * direction they read the answer.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.Service.Http.Mapper;
using Galdetec.Service.Http.Models;
using Newtonsoft.Json;
using Xunit;
using Entities = Galdetec.App.Data.Entities;
using AdvanceAmount = Galdetec.App.DTO.AdvanceAmount;

namespace Galdetec.Tests.Http
{
    /// <summary>
    /// What the expense, report and advance jobs send (DTO to API model, as JSON) and what they
    /// keep from the answer (API model JSON to DTO or entity).
    /// </summary>
    public class HttpMappersTests
    {
        /// <summary>
        /// Only the HttpMappers profile is registered, so a Map call for a type pair that the
        /// profile lacks throws when the test runs.
        /// </summary>
        private readonly IMapper _mapper = new MapperConfiguration(cfg => cfg.AddProfile<HttpMappers>()).CreateMapper();

        /// <summary>
        /// Serializes the model and reads it back as T, which may be a different type, so only
        /// properties whose JSON names match on both sides carry over.
        /// </summary>
        private T Wire<T>(object model)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(model));
        }

        [Fact]
        public void ExpenseSentAsManualExpenseComesBackWithItsSeedAndStampedFieldValues()
        {
            var expense = new Expense
            {
                ExternalId = "e1",
                Seed = "seed-1",
                Provider = "Taxi",
                Date = new System.DateTime(2024, 5, 1),
                Ammount = 12.5m,
                ConciliatedWithBankMovementsExternalIds = new[] { "bm1" },
                DynamicFieldValues = new[] { new DynamicFieldValue { DynamicFieldId = 3, Value = "x" } }
            };

            // Seed goes out as RepositoryId, and the bank movement ids go out as
            // ConciliatedBankMovements.
            var sent = _mapper.Map<Expense, PostManualExpenseApiModel>(expense);
            // The manual-expense JSON is read back as an ExpenseApiModel, in the same shape as a
            // server answer, and mapped to an Expense.
            var received = _mapper.Map<ExpenseApiModel, Expense>(Wire<ExpenseApiModel>(sent));

            Assert.Equal("seed-1", sent.RepositoryId);
            Assert.Equal(new[] { "bm1" }, sent.ConciliatedBankMovements);
            Assert.Equal("seed-1", received.Seed);
            Assert.Equal("Taxi", received.Provider);
            Assert.Equal(12.5m, received.Ammount);
            var value = Assert.Single(received.DynamicFieldValues);
            Assert.Equal(3, value.DynamicFieldId);
            Assert.Equal("x", value.Value);
            // The value was sent without an ExternalId and comes back stamped with the expense's
            // ExternalId, "e1".
            Assert.Equal("e1", value.ExternalId);
        }

        [Fact]
        public void ExpenseUpdateUnderReviewSendsTheServerIdAndValidatingFlag()
        {
            // With IdProfile 12 and IsToReview set, the expected ExternalId is "abc", so the
            // "-12-ToReview" part is removed before sending.
            var expense = new Expense { ExternalId = "abc-12-ToReview", IdProfile = 12, IsToReview = true, State = ExpenseStateEnum.SyncValidation };

            var sent = Wire<PutExpenseApiModel>(_mapper.Map<Expense, PutExpenseApiModel>(expense));

            Assert.Equal("abc", sent.ExternalId);
            // With this state and review flag, IsValidating comes out true.
            Assert.True(sent.IsValidating);
        }

        [Fact]
        public void ReportSentComesBackAsEntityAndReturnedRecoveredReportIsRecovered()
        {
            var report = new Report { Name = "Trip", Seed = "r-seed", WorkflowId = 4, ExpensesToAdd = new[] { "e1", "e2" } };

            // The report crosses JSON once, and then the test sets the fields a server answer
            // would carry: an id, a Returned state and a Recovered recover state.
            var answer = Wire<ReportApiModel>(_mapper.Map<Report, ReportApiModel>(report));
            answer.ExternalId = 42;
            answer.State = ReportStateEnum.Returned;
            answer.RecoverState = ReportRecoverStateEnum.Recovered;
            // The mapped entity keeps the name, seed, workflow and expense ids from both trips and
            // takes its id from the answer.
            var stored = _mapper.Map<ReportApiModel, Entities.Report>(Wire<ReportApiModel>(answer));

            Assert.Equal(42, stored.ExternalId);
            Assert.Equal("Trip", stored.Name);
            Assert.Equal("r-seed", stored.Seed);
            Assert.Equal(4, stored.WorkflowId);
            Assert.Equal(new[] { "e1", "e2" }, stored.ExpensesToAdd);
            // Returned together with Recovered collapses into the single entity state RECOVERED.
            Assert.Equal(ReportStateEnum.RECOVERED, stored.State);
        }

        [Fact]
        public void ReportPostAnswerKeepsIdAndExpenseLists()
        {
            // The post answer goes through JSON before mapping, so all three lists must keep their
            // contents, and the empty one must stay empty.
            var answer = Wire<PostReportReponseApiModel>(new PostReportReponseApiModel
            {
                ExternalId = 42,
                ReportName = "Trip",
                CanUpdateInRecoveredReport = false,
                ExpensesAdded = new List<string> { "e1" },
                ExpensesNotAdded = new List<string>(),
                ExpensesNotAddedByRule = new List<string> { "e2" }
            });

            var response = _mapper.Map<PostReportReponseApiModel, PostReportResponse>(answer);

            Assert.Equal(42, response.ExternalId);
            Assert.Equal("Trip", response.ReportName);
            Assert.False(response.CanUpdateInRecoveredReport);
            Assert.Equal(new[] { "e1" }, response.ExpensesAdded);
            Assert.Empty(response.ExpensesNotAdded);
            Assert.Equal(new[] { "e2" }, response.ExpensesNotAddedByRule);
        }

        [Fact]
        public void SingleCurrencyAdvanceSendsAmountAndComesBackWithItsCurrency()
        {
            var advance = new Advance
            {
                Name = "Congress",
                DaysTrip = 3,
                WorkflowId = 2,
                Seed = "a-seed",
                Currencies = new[] { new AdvanceForeignExchange { ExchangeRate = 1.1m, Target = new AdvanceAmount { CurrencyId = 5, Amount = 300m } } }
            };

            // With exactly one currency, its target amount, currency id and exchange rate are
            // lifted onto the top level of AdvanceToApi, and MultiCurrency is false.
            var sent = _mapper.Map<Advance, AdvanceToApi>(advance);
            var json = JsonConvert.SerializeObject(sent);
            // The hand-written answer uses camelCase names and advanceId 9, and it is mapped
            // twice: to the entity and to the DTO.
            var answer = JsonConvert.DeserializeObject<AdvanceApiModel>(
                "{\"advanceId\":9,\"name\":\"Congress\",\"daysTrip\":3,\"seed\":\"a-seed\",\"currencies\":[{\"exchangeRate\":1.1,\"target\":{\"currencyId\":5,\"amount\":300}}]}");
            var stored = _mapper.Map<AdvanceApiModel, Entities.Advance>(answer);
            var shown = _mapper.Map<AdvanceApiModel, Advance>(answer);

            // The raw JSON shows Name sent as "reason" and DaysTrip sent as "travelDays".
            Assert.Contains("\"reason\":\"Congress\"", json);
            Assert.Contains("\"travelDays\":3", json);
            Assert.Equal(300m, sent.Amount);
            Assert.Equal(5, sent.CurrencyId);
            Assert.Equal(1.1m, sent.ExchangeRate);
            Assert.False(sent.MultiCurrency);
            Assert.Equal(9, stored.AdvanceId);
            Assert.Equal("a-seed", stored.Seed);
            // The entity flattens each currency's Target into TargetAmount and TargetCurrencyId,
            // so 300 and 5 end up there.
            Assert.Equal(300m, Assert.Single(stored.Currencies).TargetAmount);
            Assert.Equal(5, stored.Currencies.Single().TargetCurrencyId);
            Assert.Equal(3, shown.DaysTrip);
            // The DTO keeps the nested Target, so the same 300 is read through Target.Amount.
            Assert.Equal(300m, Assert.Single(shown.Currencies).Target.Amount);
        }

        [Fact]
        public void MultiCurrencyAdvanceSendsNoTopLevelAmount()
        {
            var advance = new Advance
            {
                Name = "Tour",
                Currencies = new[]
                {
                    new AdvanceForeignExchange { ExchangeRate = 1m, Target = new AdvanceAmount { CurrencyId = 1, Amount = 10m } },
                    new AdvanceForeignExchange { ExchangeRate = 2m, Target = new AdvanceAmount { CurrencyId = 2, Amount = 20m } }
                }
            };

            // With two currencies no single amount is chosen, so MultiCurrency is true and the
            // nullable top-level amount, currency id and rate stay null after the JSON trip.
            var sent = Wire<AdvanceToApi>(_mapper.Map<Advance, AdvanceToApi>(advance));

            Assert.True(sent.MultiCurrency);
            Assert.Null(sent.Amount);
            Assert.Null(sent.CurrencyId);
            Assert.Null(sent.ExchangeRate);
        }
    }
}
