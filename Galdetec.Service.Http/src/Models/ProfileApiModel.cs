/*
 * Profile payload for one user: identity and company ids, many feature and permission flags, and
 * nested settings for the menu, entity fields, multi-capture, delegation, advice screens and
 * new-feature notices. Every type here is a plain get/set holder with no logic, so an unset member
 * keeps its CLR default: false for bools, zero for ints, and null for strings, collections and
 * nested objects. Consumers therefore null-check Menu, Merchant, Notes, PaymentType, Category,
 * MultiCapture, TIN, InvoiceNumber, NewFeature and the collections before use.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    public class ProfileApiModel
    {
        public string UserName { get; set; }

        public string UserLogin { get; set; }

        public string Email { get; set; }

        public int Id { get; set; }

        public int IdMaster { get; set; }

        public int UserType { get; set; }

        public int PaymentTypeKmId { get; set; }

        public int PaymentTypeId { get; set; }

        public int CategoryKmId { get; set; }

        public int GroupKmId { get; set; }

        public bool GroupKmActive { get; set; }

        public int CurrencyId { get; set; }

        public bool HasCert { get; set; }

        /// <summary>
        /// Nullable, so an unset default workflow stays distinct from any id, whereas the
        /// non-nullable ids above can only show absence through a value such as zero.
        /// </summary>
        public int? DefaultWorkflowId { get; set; }

        public int? DefaultAdvanceWorkflowId { get; set; }

        public int TotalCredits { get; set; }

        public int AvailableCredits { get; set; }

        public string Logo { get; set; }

        public bool HasCustomReportName { get; set; }

        public bool ReportNameEditable { get; set; }

        public bool DelegationActive { get; set; }

        public bool ConciliationActive { get; set; }

        public MenuConfiguration Menu { get; set; }

        public EntityConfiguration Merchant { get; set; }

        public EntityConfiguration Notes { get; set; }

        public EntityConfiguration PaymentType { get; set; }

        public EntityConfiguration Category { get; set; }

        public MultiCaptureConfiguration MultiCapture { get; set; }

        public bool ReportRulesActive { get; set; }

        public bool HasReportsGaldetecPeriods { get; set; }

        public bool CanEditExpense { get; set; }

        /// <summary>
        /// This timestamp is a DateTime, while CreatedAt below is a long, so the two are read and
        /// compared differently.
        /// </summary>
        public System.DateTime Updatedat { get; set; }

        /// <summary>
        /// Numeric timestamp; nothing in this type fixes its unit or epoch.
        /// </summary>
        public long CreatedAt { get; set; }

        public bool CloseSession { get; set; }

        public IEnumerable<int> UserGroup { get; set; }

        public bool FilterableWorkflows { get; set; }

        public string TimeZone { get; set; }

        public bool CardPaymentsReconciliationActive { get; set; }

        public bool AllowRequestApprovalWithUnconciliedExpenses { get; set; }

        public bool AllowReviewReportWithoutReceipts { get; set; }

        /// <summary>
        /// Plain int with no enum, so the meaning of each mode value lives entirely with the
        /// producer and consumers.
        /// </summary>
        public int DeleteReportsMode { get; set; }

        public bool CustomVATsEnabled { get; set; }

        public bool CustomVATsActive { get; set; }

        public bool CustomVATsRequiredInfo { get; set; }

        /// <summary>
        /// Each entry pairs a user id with a DelegationTypeEnum value from the App DTO layer.
        /// </summary>
        public IEnumerable<UserToDelegate> UsersToDelegate { get; set; }

        public bool MulticaptureCertified { get; set; }

        public bool ColorModeEnabled { get; set; }

        public IEnumerable<AdviceElement> AdviceElements { get; set; }

        public bool HaveToUseInternalCamera { get; set; }

        public DateTime RealUtcReference { get; set; }

        public NewFeature NewFeature { get; set; }

        public bool ShowMenuAdvances { get; set; }

        public bool CanCreateAdvances { get; set; }

        public bool ShowButtonReportCreate { get; set; }

        public bool ShowButtonDigitalExpenseCreate { get; set; }

        public bool EULAAccepted { get; set; }

        /// <summary>
        /// Nullable decimals, so a missing advance limit or recommendation stays distinct from an
        /// amount of zero.
        /// </summary>
        public decimal? AdvanceMaxAmount { get; set; }

        public decimal? AdvanceRecomendedDailyAmount { get; set; }

        public EntityConfiguration TIN { get; set; }

        public EntityConfiguration InvoiceNumber { get; set; }

        public bool HasAmountTravelDay { get; set; }

        public bool Miles { get; set; }

        public bool PerDiemEnabled { get; set; }

        public bool CanDeleteReport { get; set; }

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

    /// <summary>
    /// Reused by Merchant, Notes, PaymentType, Category, TIN and InvoiceNumber; every one of them
    /// shares the same visible, required and untyped int mode settings.
    /// </summary>
    public class EntityConfiguration
    {
        public bool Visible { get; set; }

        public bool Required { get; set; }

        public int Mode { get; set; }
    }

    public class MultiCaptureConfiguration
    {
        public bool Visible { get; set; }
    }

    public class MenuConfiguration
    {
        public bool Capture { get; set; }

        public bool Tickets { get; set; }

        public bool Mileage { get; set; }

        public bool Manually { get; set; }

        public bool Reports { get; set; }

        public bool CreateFastReport { get; set; }

        public bool Bot { get; set; }
    }

    public class UserToDelegate
    {
        public int UserId { get; set; }

        /// <summary>
        /// Uses the same DelegationTypeEnum as UserToDelegateApiModel, but this type carries no
        /// profile id.
        /// </summary>
        public App.DTO.Enum.DelegationTypeEnum DelegationType { get; set; }
    }

    /// <summary>
    /// OrderNumber and SecondsShowing are plain ints with no range check here, so ordering and
    /// display timing are left to whatever reads them.
    /// </summary>
    public class AdviceElement
    {
        public int AdviceId { get; set; }

        public int OrderNumber { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string ImageUrl { get; set; }

        public string ImageNameAndVersion { get; set; }

        public int SecondsShowing { get; set; }

        public bool DelegationOnly { get; set; }

        public bool DelegationBackOnly { get; set; }
    }

    public class NewFeature
    {
        public int Id { get; set; }

        public string ImageUrl { get; set; }

        public string TitleLiteral { get; set; }

        public string BodyLiteral { get; set; }
    }
}
