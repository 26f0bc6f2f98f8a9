/*
 * Repository for custom VAT rate categories, with a bulk delete of the categories belonging to one
 * rate.
 */
using System;
using System.Linq.Expressions;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class CustomVATRateCategoryRepository : Repository<CustomVATRateCategory, Data.Entities.CustomVATRateCategory>, ICustomVATRateCategoryRepository
    {
        public CustomVATRateCategoryRepository(IDatabase context) : base(context)
        { }

        /// <summary>
        /// Both the rate id and the profile id must match, so another profile's copy of the same
        /// rate keeps its categories.
        /// </summary>
        public void DeleteByCustomVATRate(int customVATRateId, int idProfile)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.CustomVATRateId == customVATRateId && arg.IdProfile == idProfile);
            }
        }
    }
}
