using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using Xamarin.Forms;

namespace Galdetec.App.Pages
{
    /// <summary>
    /// The archived notification layout plus toolbar actions to archive the notification or mark
    /// it as unread.
    /// </summary>
    public class NotificationDetailPage : NotificationArchivedDetailPage
    {
        public NotificationDetailPage()
        {
            AddToolbarItem("NotificationsPage_Archive", nameof(NotificationDetailViewModel.ArchiveNotificationCommand));
            AddToolbarItem("NotificationDetailPage_MarkAsUnread", nameof(NotificationDetailViewModel.MarkAsNoReadedNotificationCommand));
        }

        private void AddToolbarItem(string literal, string commandPath)
        {
            var item = new ToolbarItem { Text = LiteralsHelper.GetLiteral(literal), Order = ToolbarItemOrder.Secondary };
            item.SetBinding(MenuItem.CommandProperty, commandPath);
            ToolbarItems.Add(item);
        }
    }
}
