namespace Galdetec.App.Core.Backgrounding
{
    /// <summary>
    /// What an image is for; it chooses the upload endpoint and the body built for it. The numbers
    /// are stored locally only. Expensive is 1 because callers also pass it as the expense entity
    /// type of attached images. The call sites name some types in their own words; those names are
    /// aliases of the type the uploader maps: a camera or picked image is a LabelImage, an in-app
    /// camera shot or a PDF (saved as given) a ProfileImage, an attachment an AttachedImage.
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
        Reconciliation = 9,
        ReconciliationPdf = 10,
        Pdf = 11,
        PdfFile = ProfileImage,
        CaptureImage = LabelImage,
        Receipt = ProfileImage,
        PreCreation = 15,
        Attached_File = AttachedImage,
        ConcilationReceipt = 17,
        BankMovementImage = 18,
        BankMovementPdfFile = 19,
        ImageAttach = AttachedImage,
        ImageReceiptAdditionalAttach = 21,
        ImageRequest = 22,
        ImageReconcile = 23
    }
}
