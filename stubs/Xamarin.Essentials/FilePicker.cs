// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FilePickerFileType
    {
        private readonly IDictionary<DevicePlatform, IEnumerable<string>> _fileTypes;

        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            _fileTypes = fileTypes;
        }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    public static class FilePicker
    {
        /// <summary>
        /// Plays the user at the file picker: returns the path of the file chosen, or null when
        /// the user cancels. Unset, every pick is cancelled.
        /// </summary>
        public static Func<string> FileChooser { get; set; }

        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            return Task.FromResult(FileResult.FromChosenFile(FileChooser?.Invoke()));
        }
    }
}
