/*
 * Dynamic field repository with an AddItem that takes a profile id alongside the field, plus
 * deletion by user.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Repositories.Interfaces
{
    public interface IDynamicFieldRepository : IRepository<DTO.DynamicField, DynamicField>
    {
        void AddItem(DTO.DynamicField item, int profileId);

        void DeleteByUserId(int userId);
    }   
}
