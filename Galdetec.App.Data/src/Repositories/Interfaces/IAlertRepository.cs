/*
 * Alert repository that deletes by entity id, with an isExpense flag telling the entity kind.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IAlertRepository : IRepository<DTO.Alert, Alert>
    {
        void DeleteByEntityId(int id, bool isExpense);
    }
}
