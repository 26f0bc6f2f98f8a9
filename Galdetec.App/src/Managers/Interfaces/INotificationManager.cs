/*
 * Declares notification handling: processing a card transaction notification asynchronously with a
 * bool result, archiving, marking as read or unread, and reading by id.
 */
using Galdetec.App.DTO;
using System.Threading.Tasks;

namespace Galdetec.App.Managers.Interfaces
{
    public interface INotificationManager
    {
        Task<bool> ProcessCardTransactionNotification(Notification notification);
        void ArchiveNotification(Notification notification);
        void MarkNotificationAs(Notification notification, bool read);
        Notification GetNotification(int id);
    }
}
