namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// What an image is for; it chooses the upload endpoint and the body built for it. The numbers
    /// are stored locally only. Expensive is 1 because callers also pass it as the expense entity
    /// type of attached images. The call sites name some types in their own words; those names are
    /// aliases of the type the uploader maps: a camera or picked image is a LabelImage, an in-app
    /// camera shot or a PDF (saved as given) a ProfileImage, an attachment an AttachedImage, a bank movement's receipt (a reconcile body) a RealTimeReconciliation image, a
    /// conventional reconciliation's receipt a JustificantPaymentImage.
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
        NoReceipt = AttachedImage,
        Reconciliation = RealTimeReconciliationLabelImage,
        ReconciliationPdf = RealTimeReconciliationProfileImage,
        Pdf = 11,
        PdfFile = ProfileImage,
        CaptureImage = LabelImage,
        Receipt = ProfileImage,
        PreCreation = 15,
        Attached_File = AttachedImage,
        ConcilationReceipt = JustificantPaymentImage,
        BankMovementImage = RealTimeReconciliationLabelImage,
        BankMovementPdfFile = RealTimeReconciliationProfileImage,
        ImageAttach = AttachedImage,
        ImageReceiptAdditionalAttach = 21,
        ImageRequest = RealTimeReconciliationLabelImage,
        ImageReconcile = RealTimeReconciliationProfileImage
    }
}
