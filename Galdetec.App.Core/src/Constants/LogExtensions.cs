using System.Diagnostics;

namespace Galdetec.App.Core.Constants
{
    public static class LogExtensions
    {
        /// <summary>
        /// Writes the message to the debug output.
        /// </summary>
        public static void Log(this string message)
        {
            Debug.WriteLine(message);
        }
    }
}
