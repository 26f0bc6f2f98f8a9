// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        private FileResult(string fullPath, string fileName)
        {
            FullPath = fullPath;
            FileName = fileName;
        }

        public string FileName { get; }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }

        /// <summary>
        /// As the pickers and the camera of a device do, the chosen file is copied into the app's
        /// cache, so the app may delete what it gets. A null path is a cancelled choice.
        /// </summary>
        internal static FileResult FromChosenFile(string chosenPath)
        {
            if (chosenPath == null)
            {
                return null;
            }

            string fileName = Path.GetFileName(chosenPath);
            string folder = Path.Combine(Path.GetTempPath(), "galdetec-device-cache", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string copy = Path.Combine(folder, fileName);
            File.Copy(chosenPath, copy);
            return new FileResult(copy, fileName);
        }
    }
}
