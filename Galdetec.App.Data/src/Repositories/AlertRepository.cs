/*
 * Repository for alerts stamped by the one-way base, with a delete keyed on either the owning
 * expense or the owning report, and an Add override that inserts straight through the database
 * context.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using DTO = Galdetec.App.DTO;




namespace Galdetec.App.Data.Repositories
{
    public class AlertRepository : BaseOneWaySynchronizableRepository<Alert, Data.Entities.Alert>, IAlertRepository
    {
        public AlertRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
        { }

        /// <summary>
        /// isExpense picks the column the id is matched against: true deletes alerts whose
        /// ExpenseId equals id, false those whose ReportId equals it; the other column is not
        /// checked.
        /// </summary>
        public void DeleteByEntityId(int id, bool isExpense)
        {
            lock (Locker.Object)
            {
                if (isExpense)
                    _table.Delete(a => a.ExpenseId == id);
                else
                    _table.Delete(a => a.ReportId == id);
            }
        }

        /// <summary>
        /// Maps the DTO to an entity and inserts it under the shared lock; this method itself does
        /// not call OnAdding or OnAdded, and when mapping gives null no insert happens. The result
        /// is the entity mapped back to a DTO.
        /// </summary>
        public override DTO.Alert Add(DTO.Alert item, int retry = 0)
        {
            lock (Locker.Object)
            {
                Data.Entities.Alert entity = _mapper.Map<DTO.Alert, Data.Entities.Alert>(item);
                if (entity != null)
                {
                    _context.Insert(entity);
                }
                return _mapper.Map<Data.Entities.Alert, DTO.Alert>(entity);
            }
        }
    }
}
