namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Values are spaced out and ordered; inserting a state between two numbers keeps existing
    /// values stable.
    /// </summary>
    public enum ExpenseStateEnum
    {
        None = 0,
        Error = 10,
        Uploading = 20,
        UploadFailed = 30,
        RecentlyUploaded = 31,
        Pending = 40,
        Validating = 50,
        /// <summary>
        /// Values 65 to 67 sit between Validating and CardTransactionPending in numeric order.
        /// </summary>
        IncompleteOCR = 65,
        NeedMetadata = 66,
        CancelBPOProcess = 67,
        CardTransactionPending = 70,
        Ready = 80,
        ExpenseOutReportPeriod = 90,
        Reconciling = 100,
        UndoingReconciliation = 101,
        BankMovementPending = 102
    }
}
