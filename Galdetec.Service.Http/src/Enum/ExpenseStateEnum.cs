/*
 * Expense states spaced by tens, with 65 and 66 in between; None is zero, the default.
 */
namespace Galdetec.Service.Http.Enum
{
    public enum ExpenseStateEnum
    {
        None = 0,
        Error = 10,
        Uploading = 20,
        UploadFailed = 30,
        Pending = 40,
        Validating = 50,
        IncompleteOCR = 65,
        NeedMetadata = 66,
        Ready = 80
    }
}
