using System;
using System.Threading.Tasks;

namespace Galdetec.App.Core.Helpers
{
    public enum ToastNotificationType
    {
        Info,
        Information,
        Error
    }

    /// <summary>
    /// Shows a short message to the user; the platform supplies it.
    /// </summary>
    public interface IToastNotifier
    {
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, Task action = null);
    }
}
