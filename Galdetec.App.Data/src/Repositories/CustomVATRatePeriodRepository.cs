/*
 * Repository for custom VAT rate periods, with a bulk delete of the periods belonging to one rate.
 */
using System;
using System.Linq.Expressions;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class CustomVATRatePeriodRepository : Repository<CustomVATRatePeriod, Data.Entities.CustomVATRatePeriod>, ICustomVATRatePeriodRepository
    {
        public CustomVATRatePeriodRepository(IDatabase context) : base(context)
        { }

        /// <summary>
        /// Both the rate id and the profile id must match, so periods of the same rate under
        /// another profile stay in place.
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
