/*
 * Generic storage contract that IImageRepository extends, with Image as both TDto and TEntity;
 * reads and Count take a predicate over the entity type, and Add and Update each accept one item
 * or a sequence.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.Core.Infrastructure
{
    /// <summary>
    /// Stores TDto values as TEntity rows; the filters run against the entities.
    /// </summary>
    public interface IRepository<TDto, TEntity> where TDto : class where TEntity : IDataEntity, new()
    {
        TDto FirstOrDefault(Func<TEntity, bool> specification);

        IEnumerable<TDto> Select(Func<TEntity, bool> specification);

        TDto Add(TDto item, int retry = 0);

        IEnumerable<TDto> Add(IEnumerable<TDto> items, int retry = 0);

        TDto Update(TDto item, int retry = 0);

        IEnumerable<TDto> Update(IEnumerable<TDto> items, int retry = 0);

        void Delete(TDto item);

        int Count(Func<TEntity, bool> specification);
    }
}
