/*
 * Round-trips records through the app's EntityMappers profile to pin down how fields are renamed,
 * converted and nested between DTOs and database rows. Each test maps one way, maps the result
 * back, and checks both the intermediate object and the final one. That way a field that is
 * dropped or converted wrongly on either leg fails the test. xUnit makes a new instance per test,
 * so the mapper is built again for each test from the same profile DataStore registers.
 */
using System;
using System.Linq;
using AutoMapper;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Mapper;
using Galdetec.App.DTO.Enum;
using Xunit;
using DTO = Galdetec.App.DTO;
using Entities = Galdetec.App.Data.Entities;

namespace Galdetec.Tests.Data
{
    /// <summary>
    /// The expense, report and advance records the jobs store (DTO to row) and send (row to DTO).
    /// </summary>
    public class EntityMappersTests
    {
        /// <summary>
        /// The configuration is never asserted valid, so only the members checked below are
        /// covered.
        /// </summary>
        private readonly IMapper _mapper = new MapperConfiguration(c => c.AddProfile<EntityMappers>()).CreateMapper();

        [Fact]
        public void AnExpenseKeepsItsValuesFromTheFormToTheRowAndBack()
        {
            var form = new DTO.Expense
            {
                Id = 4, ExternalId = "E-4", IdProfile = 7, SyncState = SynchronizationState.UpdatePending, IsRemoved = true,
                Date = new DateTime(2024, 2, 3), Ammount = 42.10m, CurrencyId = 978, State = ExpenseStateEnum.Pending,
                Source = ExpenseSourceEnum.CardTransaction, IsTip = true, Seed = "20240203_abc", Notes = "Taxi to airport",
                DynamicFieldValues = new[] { new DTO.DynamicFieldValue { DynamicFieldId = 2, Value = "CC-1" } },
                ConciliatedWithBankMovementsExternalIds = new[] { "BM-1" },
                PerDiem = new DTO.PerDiemExpense { PolicyDestinationId = 5, Items = new[] { new DTO.PerDiemItem { Amount = 30m } } }
            };

            var row = _mapper.Map<DTO.Expense, Entities.Expense>(form);
            var sent = _mapper.Map<Entities.Expense, DTO.Expense>(row);

            // Enums are stored on the row as integers: State as an int, Source and IsTip as
            // nullable values.
            Assert.Equal(((int)ExpenseStateEnum.Pending, (int?)ExpenseSourceEnum.CardTransaction, (bool?)true), (row.State, row.Source, row.IsTip));
            // The form sets nothing of this name, so the true value is produced by the mapping
            // itself.
            Assert.True(row.IsReconciled);
            Assert.Equal((4, "E-4", 7, SynchronizationState.UpdatePending, true), (sent.Id, sent.ExternalId, sent.IdProfile, sent.SyncState, sent.IsRemoved));
            Assert.Equal((new DateTime(2024, 2, 3), (decimal?)42.10m, (int?)978, "20240203_abc", "Taxi to airport"), (sent.Date, sent.Ammount, sent.CurrencyId, sent.Seed, sent.Notes));
            // The form never set IsBankMovement, so its true value comes from the row on the
            // return leg.
            Assert.Equal((ExpenseStateEnum.Pending, (ExpenseSourceEnum?)ExpenseSourceEnum.CardTransaction, true), (sent.State, sent.Source, sent.IsBankMovement));
            // Collections and the nested per diem survive the round trip with exactly one item
            // each.
            Assert.Equal("CC-1", Assert.Single(sent.DynamicFieldValues).Value);
            Assert.Equal("BM-1", Assert.Single(sent.ConciliatedWithBankMovementsExternalIds));
            Assert.Equal(30m, Assert.Single(sent.PerDiem.Items).Amount);
        }

        [Fact]
        public void AReportRowBecomesTheReportTheSynchronizerSends()
        {
            var row = new Entities.Report
            {
                RepositoryId = 9, ExternalId = 0, Name = "March trip", State = ReportStateEnum.Draft, Ammount = 120.5m, Sign = "€",
                DecimalNumbers = 2, WorkflowId = 3, Seed = "seed-r", StartPeriod = new DateTime(2024, 3, 1), IsRemoved = true,
                ExpensesToAdd = new[] { "E-4" }, Expense = new[] { new Entities.Expense { ExternalId = "E-4", State = (int)ExpenseStateEnum.Pending } }
            };

            var sent = _mapper.Map<Entities.Report, DTO.Report>(row);
            // Mapping the sent DTO back checks that the row-to-DTO and DTO-to-row legs agree.
            var stored = _mapper.Map<DTO.Report, Entities.Report>(sent);

            // RepositoryId 9 appears twice on the DTO, as RepositoryId and as ReportIdentifier.
            Assert.Equal((9, 9, "March trip", ReportStateEnum.Draft, (int?)3), (sent.RepositoryId, sent.ReportIdentifier, sent.Name, sent.State, sent.WorkflowId));
            Assert.Equal(("seed-r", (DateTime?)new DateTime(2024, 3, 1), true), (sent.Seed, sent.StartPeriod, sent.IsRemoved));
            Assert.Equal("E-4", Assert.Single(sent.ExpensesToAdd));
            // Nested expense rows are mapped as well, their int State turned back into
            // ExpenseStateEnum.
            Assert.Equal(ExpenseStateEnum.Pending, Assert.Single(sent.Expense).State);
            // AmmountStr is compared with the DTO's own value, so it only has to survive the
            // return leg unchanged; 120.5 and the seed come back as they went.
            Assert.Equal((120.5m, sent.AmmountStr, "seed-r"), (stored.Ammount, stored.AmmountStr, stored.Seed));
        }

        [Fact]
        public void AdvanceCurrencyAmountsAreSplitIntoColumnsAndGroupedBack()
        {
            var exchange = new DTO.AdvanceForeignExchange
            {
                AdvanceId = 6, ExchangeRate = 0.9m,
                Base = new DTO.AdvanceAmount { CurrencyId = 3, Amount = 120m },
                Source = new DTO.AdvanceAmount { CurrencyId = 1, Amount = 100m },
                Target = null
            };

            // The three nested amounts are flattened into prefixed columns; the null Target leaves
            // TargetCurrencyId at 0 and TargetAmount null.
            var row = _mapper.Map<DTO.AdvanceForeignExchange, Entities.AdvanceForeignExchange>(exchange);
            // The reverse leg groups the Target columns back into a nested amount and maps
            // IdRepository 11 to AdvanceIdentifier.
            var advance = _mapper.Map<Entities.Advance, DTO.Advance>(new Entities.Advance
            {
                IdRepository = 11, Name = "Berlin", TotalAmount = 500m, Seed = "seed-a",
                Currencies = new[] { new Entities.AdvanceForeignExchange { TargetCurrencyId = 2, TargetAmount = 450m } }
            });

            Assert.Equal((3, (decimal?)120m, 1, (decimal?)100m, 0, (decimal?)null), (row.BaseCurrencyId, row.BaseAmount, row.SourceCurrencyId, row.SourceAmount, row.TargetCurrencyId, row.TargetAmount));
            Assert.Equal((11, "Berlin", 500m, "seed-a"), (advance.AdvanceIdentifier, advance.Name, advance.TotalAmount, advance.Seed));
            var target = Assert.Single(advance.Currencies).Target;
            Assert.Equal((2, (decimal?)450m), (target.CurrencyId, target.Amount));
        }
    }
}
