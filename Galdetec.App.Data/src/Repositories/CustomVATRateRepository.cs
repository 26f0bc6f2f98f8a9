/*
 * Repository for custom VAT rates, stamped by the one-way base with the active user, plus a delete
 * by primary id.
 */
using System;
using System.Linq.Expressions;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Managers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class CustomVATRateRepository : BaseOneWaySynchronizableRepository<CustomVATRate, Data.Entities.CustomVATRate>, ICustomVATRateRepository
    {
        public CustomVATRateRepository(IDatabase context, ISecureManager secureRepository, ITimeHandler timeHandler) : base(context, secureRepository, timeHandler)
        { }

        /// <summary>
        /// Filters on Id alone, with no profile condition, so the row is removed whichever profile
        /// owns it.
        /// </summary>
        public void DeleteById(int customVATRateId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.Id == customVATRateId);
            }
        }
    }
}
