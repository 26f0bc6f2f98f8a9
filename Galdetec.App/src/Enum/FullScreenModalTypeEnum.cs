/*
 * Two full-screen modal kinds with implicit values 0 and 1.
 */
namespace Galdetec.App.Enum
{
    public enum FullScreenModalTypeEnum
    {
        PdfUploadInfo,
        NewFeature,
    }
}
