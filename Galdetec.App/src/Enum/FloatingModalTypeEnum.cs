/*
 * Names each kind of floating modal, covering feedback and report actions, image source pickers,
 * alert messages, help texts and signature prompts. Values are explicit and run without gaps from
 * None = 0 to ElectronicSignature = 36, so a stored or passed integer keeps its meaning only if
 * existing numbers are never reused or changed.
 */
namespace Galdetec.App.Enum
{
    public enum FloatingModalTypeEnum
    {
        None = 0,
        FeedBack = 1,
        ReportProblem = 2,
        RequestApproveReport = 3,
        ApprovalReport = 4,
        RejectReport = 5,
        SubmitProblem = 6,
        SubmitFeedBack = 7,
        SubmitReport = 8,
        /// <summary>
        /// The three image source variants differ only in which source is left out.
        /// </summary>
        ImageSourceSelector = 9,
        ImageSourceSelectorWithoutGallery = 10,
        ImageSourceSelectorWithoutManual = 11,
        AlertMessageReportUploadFailed = 12,
        AlertMessageExpenseUploadFailed = 13,
        AlertMessageIncompleteOCR = 14,
        AlertMessageIncompleteDigitalExpense = 15,
        AlertMessageNeedMetadata = 16,
        AlertCreateReportOverlapPeriods = 17,
        AlertEditReportOverlapPeriods = 18,
        HelpUniqueRate = 19,
        HelpMultipleDefaultRates = 20,
        HelpMultipleNoDefaultRates = 21,
        ErrorOnSaveImage = 22,
        DynamicFieldBlockedByTip = 23,
        RejectedReportReason = 24,
        InvalidCertificate = 25,
        PdfTooBig = 26,
        HelpReportAdvanceDetail = 27,
        ReportNeedExchangeRate = 28,
        AdvanceSaveError = 29,
        SaveBankMovementWithoutImage = 30,
        SaveBankMovementWithoutImageAddComments = 31,
        ReportWithNotConfimedCardTransactions = 32,
        PerDiemPercentageReduction = 33,
        RequesterDigitalSignatureRequired = 34,
        ReviewerDigitalSignatureRequired = 35,
        ElectronicSignature = 36,
    }
}
