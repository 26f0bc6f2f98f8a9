/*
 * Repository for payment types that extends the inherited one-way synchronizable storage in two
 * ways. It can delete a user's rows within one profile, and it can count uses of a payment type by
 * name. IncreaseHit looks up the row and passes it to UpdateValue, which does the increment and
 * the Update while the caller still holds the lock.
 */
using System.Linq;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories.Masters
{
    public class PaymentTypeRepository : BaseOneWaySynchronizableRepository<DTO.PaymentType, Entities.PaymentType>
        ,IPaymentTypeRepository, IIncreaseHits
    {
        public PaymentTypeRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler)
            : base(context, secureManager, timeHandler)
        {
        }

        public void DeleteByUserId(int userId, int idProfile)
        {
            lock (Locker.Object)
            {
                // Deletes every row that has both this user and this profile. Rows of the same
                // user under other profiles are kept.
                _table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
            }
        }

        public virtual void IncreaseHit(string text, int? extraId = null)
        {
            int profileId;
            lock (Locker.Object)
            {
                profileId = GetProfileId();

                // Rows flagged IsRemoved are excluded, so a removed payment type that shares the
                // name is never counted.
                var paymentType =
                    _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text && !x.IsRemoved);
                UpdateValue(paymentType);
            }
        }

        private void UpdateValue(Entities.PaymentType value)
        {
            // A null value, meaning no row matched, leaves the table untouched.
            if (value != null)
            {
                value.Hits = value.Hits + 1;
                _context.Update(value);
            }
        }
    }
}
