// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class MediaPickerOptions
    {
    }

    public static class MediaPicker
    {
        /// <summary>
        /// Plays the user at the camera or the gallery: returns the path of the photo taken or
        /// chosen, or null when the user cancels. Unset, every capture and pick is cancelled.
        /// </summary>
        public static Func<string> PhotoChooser { get; set; }

        public static bool IsCaptureSupported => true;

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
        {
            return Task.FromResult(FileResult.FromChosenFile(PhotoChooser?.Invoke()));
        }

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
        {
            return Task.FromResult(FileResult.FromChosenFile(PhotoChooser?.Invoke()));
        }
    }
}
