/*
 * Exposes notifications through the synchronizable base repository and adds no members; the
 * constructor only hands the database, synchronizer, secure manager and time handler to that base.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;

namespace Galdetec.App.Data.Repositories
{
	public class NotificationRepository : BaseSynchronizableRepository<Galdetec.App.DTO.Notification, Galdetec.App.Data.Entities.Notification>, INotificationRepository
	{
		public NotificationRepository(IDatabase context, ISynchronizer synchronizer, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, synchronizer, secureManager, timeHandler)
		{
		}
	}
}
