/*
 * Stores a report header with state, amount and period fields, plus ignored collections for its
 * dynamic field values, expenses to add, expenses, mileage expenses and liquidations.
 * ReportDynamicField is an empty subclass of DynamicField, distinct only by type.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO.Enum;

namespace Galdetec.App.Data.Entities
{
    public class Report : TwoWaySynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int RepositoryId { get; set; }

        [SynchronizationKey]
        public int ExternalId { get; set; }

        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string UserName { get; set; }
        public ReportStateEnum State { get; set; }
        public string StateStr { get; set; }
        public string AmmountStr { get; set; }
        public decimal Ammount { get; set; }
        public string Sign { get; set; }
        public int DecimalNumbers { get; set; }
        public int? WorkflowId { get; set; }
        public int? RuleId { get; set; }
        public DateTime? StartPeriod { get; set; }
        public DateTime? EndPeriod { get; set; }
        public bool CreateFastReport { get; set; }
        public string Seed { get; set; }
        public bool HasAlerts { get; set; }
        public bool ShowClock { get; set; }
        public DateTime? RecoveredDate { get; set; }
        public string LiquidationResult { get; set; }

        /// <summary>
        /// None of these collections has a column or an initializer, so after a read from SQLite
        /// they are null until filled.
        /// </summary>
        [SQLite.Ignore]
        public IEnumerable<DynamicFieldValue> DynamicFieldValues { get; set; }

        [SQLite.Ignore]
        public IEnumerable<string> ExpensesToAdd { get; set; }

        [SQLite.Ignore]
        public IEnumerable<Expense> Expense { get; set; }

        [SQLite.Ignore]
        public IEnumerable<Mileage> MileageExpense { get; set; }

        [SQLite.Ignore]
        public IEnumerable<ReportLiquidation> ReportLiquidations { get; set; }

        /// <summary>
        /// Falls back to the local key until the report has an external id. ExternalId 0 with
        /// RepositoryId 17 gives 17, while ExternalId 5021 gives 5021.
        /// </summary>
        public int ReportIdentifier
        {
            get { return ExternalId != 0 ? ExternalId : RepositoryId; }
        }
    }

    public class ReportDynamicField : DynamicField
    {
    }
}
