/*
 * Repository for dynamic field categories, with a bulk delete of the categories linked to one
 * field.
 */
using System;
using System.Linq.Expressions;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;

namespace Galdetec.App.Data.Repositories
{
    public class DynamicFieldCategoryRepository : Repository<DynamicFieldCategory, Data.Entities.DynamicFieldCategory>, IDynamicFieldCategoryRepository
    {
        public DynamicFieldCategoryRepository(IDatabase context) : base(context)
        { }

        /// <summary>
        /// Both the field id and the profile id must match, so the same field's categories under
        /// another profile are kept.
        /// </summary>
        public void DeleteByDynamicField(int dynamicFieldId, int profileId)
        {
            lock (Locker.Object)
            {
                _table.Delete((arg) => arg.DynamicFieldId == dynamicFieldId && arg.ProfileId == profileId);
            }
        }
    }
}
