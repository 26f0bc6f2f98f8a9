namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// What an image is for; it chooses the upload endpoint and the body built for it. The numbers
    /// are stored locally only. Expensive is 1 because callers also pass it as the expense entity
    /// type of attached images.
    /// </summary>
    public enum ImageType
    {
        LabelImage = 0,
        Expensive = 1,
        ProfileImage = 2,
        RealTimeReconciliationLabelImage = 3,
        RealTimeReconciliationProfileImage = 4,
        AttachedImage = 5,
        JustificantPaymentImage = 6,
        JustificantImage = 7,
        NoReceipt = 8,
        Reconciliation = 9,
        ReconciliationPdf = 10,
        Pdf = 11,
        PdfFile = 12,
        CaptureImage = 13,
        Receipt = 14,
        PreCreation = 15,
        Attached_File = 16,
        ConcilationReceipt = 17,
        BankMovementImage = 18,
        BankMovementPdfFile = 19,
        ImageAttach = 20,
        ImageReceiptAdditionalAttach = 21,
        ImageRequest = 22,
        ImageReconcile = 23
    }
}
