/*
 * Repository for dynamic fields whose AddItem replaces a profile's copy of a field instead of
 * adding a second one, plus a bulk delete by user.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class DynamicFieldRepository : Repository<DynamicField, Data.Entities.DynamicField>, IDynamicFieldRepository
    {
        public DynamicFieldRepository(IDatabase context) : base(context)
        { }

        public void AddItem(DynamicField item, int profileId)
        {
            lock (Locker.Object)
            {
                // Removing the row with the same Id and profile first makes AddItem act as an
                // upsert; the delete, hooks and insert share one lock, so other code locking the
                // same object never runs between delete and insert.
                _table.Delete((i) => i.Id == item.Id && i.IdProfile == profileId);
                Data.Entities.DynamicField entity = Map(item);
                OnAdding(entity);
                _context.Insert(entity);
                OnAdded(entity);
            }
        }

        public void DeleteByUserId(int userId)
        {
            lock (Locker.Object)
            {
                _table.Delete((i) => i.UserId == userId);
            }
        }
    }
}
