/*
 * Pairs a notification with an ICommand that the caller sets for archiving it.
 */
using System.Windows.Input;

namespace Galdetec.App.DTO {
	public class MenuItemNotification {
		public Notification Notification { get; set; }
		public ICommand ArchiveNotificationCommand { get; set; }
	}
}
