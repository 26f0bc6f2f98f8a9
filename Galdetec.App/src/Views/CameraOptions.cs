namespace Galdetec.App.Views
{
    /// <summary>
    /// Camera shown by CameraPreview; the value is the platform camera id (0 is the rear camera).
    /// </summary>
    public enum CameraOptions
    {
        Rear
    }
}
