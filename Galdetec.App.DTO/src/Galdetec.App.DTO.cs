using Galdetec.App.DTO.Enum;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
namespace Galdetec.App.DTO
{
    public class PerDiemPolicyDestinationPeriodItem
    {
        public int Id { get; set; }
        public int PerDiemPolicyDestinationPeriodId { get; set; }
        public int IdProfile { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public string LiteralKey { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public decimal Amount { get; set; }
        public bool ApplyToLastDay { get; set; }
    }
    public class PerDiemPolicyRule
    {
        public int Id { get; set; }
        public int PerDiemPolicyId { get; set; }
        public int IdProfile { get; set; }
        public int UserId { get; set; }
        public decimal Percentage { get; set; }
        public string Operator { get; set; }
        public TimeSpan Threshold { get; set; }
        public int RuleTypeId { get; set; }
    }
    public class PerdiemDay
    {
        public DateTime Day { get; set; }
        public List<PerDiemDayItems> Items { get; set; }
    }
    public class PerDiemDayItems
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public decimal Amount { get; set; }
        public bool ApplyToLastDay { get; set; }
    }
    public class PickedFileInfo
    {
        public string FileExtension { get; set; }
        public string FilePath { get; set; }
        public byte[] FileData { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class PlacesLocationPredictions
    {
        [JsonProperty ("predictions")]
        public List<Prediction> Predictions { get; set; }

        [JsonProperty ("status")]
        public string Status { get; set; }
    }
    public class Prediction
    {
        [JsonProperty ("id")]
        public string Id { get; set; }

        [JsonProperty ("description")]
        public string Description { get; set; }

        [JsonProperty ("matched_substrings")]
        public List<PlacesMatchedSubstring> MatchedSubstrings { get; set; }

        [JsonProperty ("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty ("reference")]
        public string Reference { get; set; }

        [JsonProperty ("terms")]
        public List<PlacesTerm> Terms { get; set; }

        [JsonProperty ("types")]
        public List<string> Types { get; set; }
    }

    public class PlacesMatchedSubstring
    {
        [JsonProperty ("length")]
        public int Length { get; set; }

        [JsonProperty ("offset")]
        public int Offset { get; set; }
    }

    public class PlacesTerm
    {
        [JsonProperty ("offset")]
        public int Offset { get; set; }

        [JsonProperty ("value")]
        public string Value { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class BaseExpenseResponse : BaseApiResponse
    {
        public ReportRuleResponse ReportRuleResponse { get; set; }
        public IEnumerable<FavouriteValue> NewFavouriteValues { get; set; }
        public bool HasAssociatedTip { get; set; }
        public ReconciliationValuesResponse ReconciliationValuesResponse { get; set; }
    }

    public class PostExpenseResponse : BaseExpenseResponse
    {
        public string ExternalId { get; set; }
    }

    public class FavouriteValue
    {
        public int DynamicFieldId { get; set; }
        public string DefaultValue { get; set; }
    }

    public class PostMileageExpenseResponse : PostExpenseResponse
    {
        public string Provider { get; set; }
        public decimal? Ammount { get; set; }
        public string AmmountStr { get; set; }
        public int? CurrencyId { get; set; }
    }

    public class PutExpenseResponse : BaseExpenseResponse
    {
        public bool CanUpdateInRecoveredReport { get; set; } = true;
        public OriginalBPOValuesReponse OriginalBPOValuesResponse { get; set; }
        public bool RemoveExpenseAfterExtractReportReview { get; set; }
        public int? ReportId { get; set; }
    }

    public class PutMileageExpenseResponse : PutExpenseResponse
    {
        public string Provider { get; set; }
        public decimal? Ammount { get; set; }
        public string AmmountStr { get; set; }
        public int? CurrencyId { get; set; }
    }

    public class ReportRuleResponse
    {
        public int ReportId { get; set; }
        public bool Added { get; set; }
        public int PaymentTypeId { get; set; }
        public int CategoryId { get; set; }
    }

    public class OriginalBPOValuesReponse
    {
        public decimal OrignalAmount { get; set; }
        public int OriginalCurrencyId { get; set; }
    }

    public class ReconciliationValuesResponse
    {
        public DateTime? Date { get; set; }
        public decimal? Amount { get; set; }
        public int? CurrencyId { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Profile : BaseModel
    {
        public int RepositoryId { get; set; }
        public string UserName { get; set; }
        public int Id { get; set; }
        public int IdMaster { get; set; }
        public UserTypeEnum UserType { get; set; }
        public string UserLogin { get; set; }
        public string Email { get; set; }
        public int PaymentTypeKmId { get; set; }
        public int PaymentTypeId { get; set; }
        public int CategoryKmId { get; set; }
        public int GroupKmId { get; set; }
        public bool GroupKmActive { get; set; }
        public int CurrencyId { get; set; }
        public int TotalCredits { get; set; }
        public int AvailableCredits { get; set; }
        public bool HasCert { get; set; }
        public int? DefaultWorkflowId { get; set; }
        public int? DefaultAdvanceWorkflowId { get; set; }
        public bool ReportRulesActive { get; set; }
        public bool HasReportsGaldetecPeriods { get; set; }
        public bool HasCustomReportName { get; set; }
        public bool ReportNameEditable { get; set; }
        public bool DelegationActive { get; set; }
        public bool ConciliationActive { get; set; }
        public bool ProjectRequired { get; set; }
        public string Logo { get; set; }
        public bool MenuCaptureVisible { get; set; }
        public bool MenuTicketVisible { get; set; }
        public bool MenuMileageVisible { get; set; }
        public bool MenuManuallyVisible { get; set; }
        public bool MenuReportVisible { get; set; }
        public bool MenuCreateFastReportVisible { get; set; }
        public bool MenuBotVisible { get; set; }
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
        public IEnumerable<int> UserGroup { get; set; }
        public bool FilterableWorkflows { get; set; }
        public string TimeZone { get; set; }
        public bool CardPaymentsReconciliationActive { get; set; }
        public bool AllowRequestApprovalWithUnconciliedExpenses { get; set; }
        public bool AllowReviewReportWithoutReceipts { get; set; }
        public DeleteReportsMode DeleteReportsMode { get; set; }
        public bool CustomVATsEnabled { get; set; }
        public bool CustomVATsActive { get; set; }
        public bool CustomVATsRequiredInfo { get; set; }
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

    public class UserToDelegate
    {
        public int ProfileId { get; set; }
        public int UserId { get; set; }
        public DelegationTypeEnum DelegationType { get; set; }
    }

    public class AdviceElement
    {
        public int ProfileId { get; set; }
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
namespace Galdetec.App.DTO
{
    public class Project : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int UserId { get; set; }
        public int Hits { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class RecoverReportOptions : BaseModel
    {
        public bool CanRecoverPendingReport { get; set; }
        public bool CanEditHeaderFromPending { get; set; }
        public bool CanAddReceiptFromPending { get; set; }
        public bool CanEditReceiptFromPending { get; set; }
        public bool CanRemoveReceiptFromPending { get; set; }
        public bool CanDeleteReportFromPending { get; set; }
        public bool CanModifyAdvanceFromPending { get; set; }

        public bool CanRecoverApprovedReport { get; set; }
        public bool CanEditHeaderFromApproved { get; set; }
        public bool CanAddReceiptFromApproved { get; set; }
        public bool CanEditReceiptFromApproved { get; set; }
        public bool CanRemoveReceiptFromApproved { get; set; }
        public bool CanModifyAdvanceFromApproved { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Report : BaseReport
    {
        public int? WorkflowId { get; set; }
        public int? RuleId { get; set; }
        public IEnumerable<DynamicFieldValue> DynamicFieldValues { get; set; }
        public IEnumerable<ReportLiquidation> ReportLiquidations { get; set; }
        public IEnumerable<string> ExpensesToAdd { get; set; }
        public IEnumerable<string> ExpensesToRemove { get; set; }
        public IEnumerable<Expense> Expense { get; set; }
        public IEnumerable<Mileage> MileageExpense { get; set; }
        public bool CreateFastReport { get; set; }
        public string Seed { get; set; }
        public DateTime? RecoveredDate { get; set; }
        public string WorkflowName { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class MenuItemReport
    {
        public BaseReport Report { get; set; }
        public ICommand DeleteReportCommand { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class PostReportResponse : BaseApiResponse
    {
        public bool CanUpdateInRecoveredReport { get; set; } = true;
        public string ReportName { get; set; }
        public int ExternalId { get; set; }

        public string AmmountStr { get; set; }

        public List<string> ExpensesAdded { get; set; }
        public List<string> ExpensesNotAdded { get; set; }
        public List<string> ExpensesNotAddedByRule { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class PutSendReport
    {
        public int ExternalId { get; set; }
        public string Comments { set; get; }
        public IList<string> Cc { get; set; }
        public string Language { set; get; }
        public string ElectronicSignatureImage { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class ReportDynamicField : DynamicField
    {

    }
}
namespace Galdetec.App.DTO
{
    public class ReportLiquidation : BaseModel
    {
        public int ReportId { get; set; }
        public int CurrencyId { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencySign { get; set; }
        public int DecimalNumbers { get; set; }
        public decimal ToReturn { get; set; }
        public decimal ToReceive { get; set; }
        public decimal? ExchangeRateLiquidation { get; set; }

    }
}
namespace Galdetec.App.DTO
{
    public class ReportRule : BaseModel
    {
        public int Id { get; set; }
        public string RuleName { get; set; }
        public int Hits { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public enum ReportsToReviewModeEnum
    {
        OlderUpdatedAt = 0,
        NewerUpdatedAt = 1,
        CentralPoint = NewerUpdatedAt,
        Form = OlderUpdatedAt,
        Initial = NewerUpdatedAt,
        New = NewerUpdatedAt,
        ReportsToAccept = NewerUpdatedAt
    }

    public class ReportsToReviewInApp
    {
        public DateTime UpdatedAt { get; set; }
        public string LanguageCode { get; set; }
        public int ToTake { get; set; }
        public ReportsToReviewModeEnum Mode { get; set; }
        public Dictionary<int, DateTime> UpdateAtsByIds { get; set; }

        public ReportsToReviewInApp()
        {
            UpdateAtsByIds = new Dictionary<int, DateTime>();
        }
    }
}
namespace Galdetec.App.DTO
{
    public class ReportToReview : BaseReport
    {
        public IEnumerable<string> Alerts { get; set; }
        public IEnumerable<Expense> Expense { get; set; }
        public IEnumerable<Mileage> MileageExpense { get; set; }
        public ReportToReview()
        {
            Advances = new List<Advance>();
        }
        public bool CanDelete { get; set; }
        public bool CanEdit { get; set; }
        public bool ExternalValidation { get; set; }
        public bool Reviewed { set; get; }

        public int UserId { get; set; }

        public List<Advance> Advances { get; set; }
        public List<ReportLiquidation> ReportLiquidations { get; set; }
        public List<DynamicFieldValue> DynamicFieldValues { get; set; }
        public string WorkflowName { get; set; }
        public bool DigitalSignatureRequired { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Resource : BaseModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Route : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Distance { get; set; }
        public int Hits { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Style : BaseModel
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class StyleProperty : BaseModel
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class SummarizedExpense : BaseModel
    {
        /// <summary>
        /// ExpenseTypeId values read through SummarizedExpense.
        /// </summary>
        public enum ExpenseTypeEnum
        {
            PerDiem = 6
        }

        public int Id { get; set; }
        public string ExternalId { get; set; }
        public string Provider { get; set; }
        public DateTime? Date { get; set; }
        public string AmmountStr 
        { 
            get 
            {
                string ammountFormat = $"{Sign}" + "{0:N" + DecimalNumbers + "}";

                if (this is Mileage)
                {
                    decimal totalAmount = Ammount.GetValueOrDefault() * (this as Mileage).MileageAmount;
                    totalAmount = Math.Round(totalAmount, 2);
                    return String.Format(CultureInfo.CurrentCulture, ammountFormat, totalAmount);
                }

                decimal ammount = Ammount.GetValueOrDefault();
                return String.Format(CultureInfo.CurrentCulture, ammountFormat, ammount);
            } 
        }
        public decimal? Ammount { get; set; }
        public string Sign { get; set; }
        public int DecimalNumbers { get; set; }
        public string Category { get; set; }

        public int? CategoryId { get; set; }
        public ExpenseStateEnum State { get; set; }
        public string PaymentType { get; set; }

        public int? PaymentTypeId { get; set; }
        public bool? IsRepayable { get; set; }
        public int? ReportId { get; set; }
        public DateTime? AddedReportDate { get; set; }
        public int? ProjectId { get; set; }
        public string Notes { get; set; }
        public bool HasAlerts { get; set; }
        public bool IsToReview { get; set; }
        public IEnumerable<string> Alerts { get; set; }
        public IEnumerable<DynamicFieldValue> DynamicFieldValues { get; set; }
        public IEnumerable<AttachedImage> AttachedImages { get; set; }
        public bool? VATExempt { get; set; }
        public decimal? VATExemptAmount { get; set; }
        public string Seed { get; set; }
        public IList<CustomVATRateAmount> CustomVATRateAmounts { get; set; } = new List<CustomVATRateAmount>();
        public bool RejectedFromReport { get; set; }
        public bool IsTip { get; set; }
        public bool? IsDeductible { get; set; }
        public int? ExpenseTypeId { get; set; }
        public int? ExpenseOriginId { get; set; }

        public SummarizedExpense()
        {
            AttachedImages = System.Linq.Enumerable.Empty<AttachedImage>();
        }
    }
}
namespace Galdetec.App.DTO
{
    public class MenuItemSummarizedExpense
    {
        public SummarizedExpense SummarizedExpense { get; set; }
        public bool ShowCategoryInfo { get; set; } = true;
        public bool ShowDoubleLineCategory { get; set; }

        public string ParentCategoryMenuItem { get; set; }
        public string SubCategoryMenuItem { get; set; }
        public bool CanDeleteItem { get; set; }
        public System.Windows.Input.ICommand DeleteCommand { get; set; }

        public bool IsProcessing { get; set; }
        public bool IsFakeEmptyItem { get; set; }
        public bool IsFakeRefreshingExpensesItem { get; set; }
        public bool ShowAnimation { get; set; }
        public Galdetec.App.DTO.Enum.ExpenseStateEnum PreviousState { get; set; }
        public PaymentType PaymentType { get; set; }
        public bool HasCancelBPOProcessEnabled { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Theme
    {
        public string Logo { get; set; }
        public IList<StyleProperty> StyleProperties { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class UserGroup
    {
        public int ProfileId { get; set; }
        public int GroupId { get; set; }
    }
}
namespace Galdetec.App.DTO
{
    public class Workflow : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Hits { get; set; }
        public WorkflowTypeEnum Type { get; set; }
        public bool RequesterDigitalSignatureRequired { get; set; }
        public bool RequesterElectronicSignatureRequired { get; set; }
    }
}
