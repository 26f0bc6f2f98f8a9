/*
 * Repository for custom VAT rate amounts, with a bulk delete by external id.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class CustomVATRateAmountRepository : Repository<CustomVATRateAmount, Data.Entities.CustomVATRateAmount>, ICustomVATRateAmountRepository
    {
        public CustomVATRateAmountRepository(IDatabase context) : base(context)
        { }

        /// <summary>
        /// Matches ExternalId by equality, so every row sharing that string is removed at once; a
        /// value no row holds deletes nothing.
        /// </summary>
        public void DeleteByExternalId(string externalId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.ExternalId == externalId);
            }
        }
    }
}
