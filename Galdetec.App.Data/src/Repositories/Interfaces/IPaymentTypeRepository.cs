/*
 * Payment type repository with hit counting and deletion scoped to a user and a profile.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IPaymentTypeRepository : IRepository<DTO.PaymentType, PaymentType>, IIncreaseHits
    {
        void DeleteByUserId(int userId, int idProfile);
    }
}
