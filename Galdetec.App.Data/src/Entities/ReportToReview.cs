/*
 * Local SQLite row for a report under review. It holds header data, the amount as a decimal and as
 * text, and review and permission flags. Its expenses, mileage, advances, liquidations, alerts and
 * dynamic-field values are attached in memory only.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using SQLite;

namespace Galdetec.App.Data.Entities
{
	public class ReportToReview : IDataEntity
	{
        public int IdProfile { get; set; }

        public DateTime UpdatedAt { get; set; }

        public bool IsRemoved { get; set; }

        /// <summary>
        /// Local key that SQLite generates on insert. ExternalId below is a separate
        /// synchronization key, and IReportToReviewRepository.Delete takes an external id together
        /// with a profile id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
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
        /// <summary>
        /// Defaults to 2 when nothing is assigned, and sits beside the decimal Ammount and its text
        /// form AmmountStr.
        /// </summary>
        public int DecimalNumbers { get; set; } = 2;

        public bool HasAlerts { get; set; }

        /// <summary>
        /// sqlite-net skips properties marked Ignore when it maps columns, so these are null after
        /// a plain table read.
        /// </summary>
        [Ignore]
        public IEnumerable<string> Alerts { get; set; }

        [Ignore]
        public IEnumerable<Expense> Expense { get; set; }

        [Ignore]
        public IEnumerable<Mileage> MileageExpense { get; set; }

        [Ignore]
        public IEnumerable<Advance> Advances { get; set; }

        [Ignore]
        public IEnumerable<ReportLiquidation> ReportLiquidations { get; set; }

        [Ignore]
        public List<DynamicFieldValue> DynamicFieldValues { get; set; }

        public bool CanDelete { get; set; }

        public bool CanEdit { get; set; }

        public bool ExternalValidation { get; set; }

        public bool Reviewed { get; set; }

        public int UserId { get; set; }

        public bool ShowClock { get; set; }

        public DateTime? StartPeriod { get; set; }

        public DateTime? EndPeriod { get; set; }

        public string LiquidationResult { get; set; }

        public string WorkflowName { get; set; }

        public bool DigitalSignatureRequired { get; set; }
    }
}
