/*
 * Holds the settings of one user profile as a single wide row. It covers identity, default payment
 * types, categories and workflows, credit counts, and feature switches for menus, field visibility
 * and requirements, reconciliation, advances, per-diem and signatures. IdMaster is both the
 * primary key and the synchronization key and is not auto-incremented, so whoever inserts a
 * profile must supply it. The user group, delegation targets and advice elements are ignored
 * collections and are not stored in the table.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.Synchronization;

namespace Galdetec.App.Data.Entities
{
    public class Profile : SynchronizableDataEntity
    {
        /// <summary>
        /// Without AutoIncrement, unlike the other entities, two inserts with the same IdMaster
        /// conflict on the primary key.
        /// </summary>
        [SQLite.PrimaryKey]
        [SynchronizationKey]
        public int IdMaster { get; set; }
        /// <summary>
        /// Id is a separate plain value from IdMaster and is not a key in this table.
        /// </summary>
        public int Id { get; set; }
        public string UserName { get; set; }
        public string UserLogin { get; set; }
        public string Email { get; set; }
        public int UserType { get; set; }
        public int PaymentTypeKmId { get; set; }
        public int PaymentTypeId { get; set; }
        public int CategoryKmId { get; set; }
        public int GroupKmId { get; set; }
        public bool GroupKmActive { get; set; }
        public int CurrencyId { get; set; }
        /// <summary>
        /// Nullable, so a profile can be stored with no default workflow or advance workflow.
        /// </summary>
        public int? DefaultWorkflowId { get; set; }
        public int? DefaultAdvanceWorkflowId { get; set; }
        public int TotalCredits { get; set; }
        public int AvailableCredits { get; set; }
        public bool HasCert { get; set; }
        public string Logo { get; set; }
        public bool HasCustomReportName { get; set; }
        public bool ReportNameEditable { get; set; }
        public bool DelegationActive { get; set; }
        public bool ConciliationActive { get; set; }
        public bool ReportRulesActive { get; set; }
        public bool HasReportsGaldetecPeriods { get; set; }
        public bool MenuCaptureVisible { get; set; }
        public bool MenuTicketVisible { get; set; }
        public bool MenuMileageVisible { get; set; }
        public bool MenuManuallyVisible { get; set; }
        public bool MenuReportVisible { get; set; }
        public bool MenuCreateFastReportVisible { get; set; }
        public bool MenuBotVisible { get; set; }
        /// <summary>
        /// Visible and Required flags come in pairs for merchant, notes, payment type, category,
        /// TIN and invoice number. Nothing here stops Required being true while Visible is false.
        /// </summary>
        public bool MerchantVisible { get; set; }
        public bool MerchantRequired { get; set; }
        public bool NotesVisible { get; set; }
        public bool NotesRequired { get; set; }
        public bool PaymentTypeVisible { get; set; }
        public bool PaymentTypeRequired { get; set; }
        public bool CategoryVisible { get; set; }
        public bool CategoryRequired { get; set; }
        public int CategoryMode { get; set; }
        public bool MultiCapture { get; set; }
        public bool CanEditExpense { get; set; }
        public long CreatedAt { get; set; }
        public bool CloseSession { get; set; }
        public string TimeZone { get; set; }

        /// <summary>
        /// UserGroup, UsersToDelegate and AdviceElements have no initializer and no column, so they
        /// are null after a read from SQLite until filled separately.
        /// </summary>
        [SQLite.Ignore]
        public IEnumerable<int> UserGroup { get; set; }

        public bool FilterableWorkflows { get; set; }

        public bool CardPaymentsReconciliationActive { get; set; }
        public bool AllowRequestApprovalWithUnconciliedExpenses { get; set; }
        public bool AllowReviewReportWithoutReceipts { get; set; }

        public int DeleteReportsMode { get; set; }

        public bool CustomVATsEnabled { get; set; }
        public bool CustomVATsActive { get; set; }
        public bool CustomVATsRequiredInfo { get; set; }

        [SQLite.Ignore]
        public IEnumerable<UserToDelegate> UsersToDelegate { get; set; }
        public bool MulticaptureCertified { get; set; }

        public bool ColorModeEnabled { get; set; }

        [SQLite.Ignore]
        public IEnumerable<AdviceElement> AdviceElements { get; set; }

        public bool HaveToUseInternalCamera { get; set; }

        public string FeatureImageUrl { get; set; }
        public string FeatureTitleLiteral { get; set; }
        public string FeatureBodyLiteral { get; set; }

        public bool ShowMenuAdvances { get; set; }
        public bool CanCreateAdvances { get; set; }

        public bool ShowButtonReportCreate { get; set; }
        public bool ShowButtonDigitalExpenseCreate { get; set; }

        public bool EULAAccepted { get; set; }

        /// <summary>
        /// Both nullable, so an absent limit or recommendation stays distinct from zero.
        /// </summary>
        public decimal? AdvanceMaxAmount { get; set; }
        public decimal? AdvanceRecomendedDailyAmount { get; set; }

        public bool TINVisible { get; set; }
        public bool TINRequired { get; set; }

        public bool InvoiceNumberVisible { get; set; }
        public bool InvoiceNumberRequired { get; set; }

        public bool HasAmountTravelDay { get; set; }

        public bool Miles { get; set; }

        public bool PerDiemEnabled { get; set; }

        public bool CanDeleteReport { get; set; }

        /// <summary>
        /// Plain ints, so an unset category or default policy reads as 0 rather than null.
        /// </summary>
        public int PerDiemCategoryId { get; set; }

        public int PerDiemDefaultPolicyId { get; set; }

        public bool DigitalSignatureEnabled { get; set; }

        public bool CancelBPOProcessEnabled { get; set; }

        public bool ShowCustomCompanyInternalInformation { get; set; }

        public bool ElectronicSignatureEnabled { get; set; }

        public string ElectronicSignatureCustomMessage { get; set; }

        public bool ElectronicSignatureApplyToAllWorkflows { get; set; }

        public bool ReconciliationV3Enabled { get; set; }

        public bool NestedFieldsEnabled { get; set; }
    }
}
