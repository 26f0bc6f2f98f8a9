/*
 * Synchronizes notifications with the notification service. It downloads changes since a
 * timestamp, uploads only local edits, and after each database write broadcasts a message so that
 * listeners can refresh the notification count.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using DO = Galdetec.App.DTO;

namespace Galdetec.App.Synchronizers
{
    /// <summary>
    /// Class to synchronize Notifications
    /// </summary>
    [SynchronizatonStrategy("TwoWaySyncStrategy", Group = "notification,impersonation")]
    public class NotificationSynchronizer : BaseEntitySynchronizer<Notification>
    {
        private INotificationService _notificationService;
        private INotificationRepository _notificationRepository;

        public NotificationSynchronizer(INotificationService notificationService, INotificationRepository notificationRepository)
        {
            _notificationService = notificationService;
            _notificationRepository = notificationRepository;
        }

        public override async Task<IEnumerable<Notification>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            // Forwards the timestamp and first-sync flag and maps each returned DO.Notification to
            // a local entity.
            return (await _notificationService.GetNotifications<IEnumerable<DO.Notification>>(timestamp, isFirstSync)).Select(f => _mapper.Map<DO.Notification, Notification>(f));
        }

        /// <summary>
        /// Adds and deletes are ignored. Only updates are sent, one request each, so only they
        /// appear in the returned results, each with its request's success flag.
        /// </summary>
        public override async Task<ServerResults<Notification>> UpdateServerEntities(IEnumerable<Notification> adds, IEnumerable<Notification> updates, IEnumerable<Notification> deletes)
        {
            var results = new ServerResults<Notification>();

            foreach (var notification in updates)
            {
                var notificationDo = _mapper.Map<Notification, DO.Notification>(notification);
                var result = await _notificationService.UpdateNotification(notificationDo);

                results.AddEntity(notification, result.Succeeded);
            }

            return results;
        }

        public override void UpdateDatabaseEntities(List<Notification> adds, List<Notification> updates)
        {
            // Adds and updates are passed by ref, so the repository call may leave replaced lists,
            // although nothing here reads them afterwards.
            UpdateDatabaseEntitiesUsingRepository<DO.Notification>(_notificationRepository, ref adds, ref updates);

            // Sent through Xamarin.Forms MessagingCenter with a fresh object as sender, even when
            // both lists are empty. To receive it, subscribers must listen for
            // "RefreshNotificationsCount" with a sender type of object.
            MessagingCenter.Send(new object(), "RefreshNotificationsCount");
        }
    }
}
