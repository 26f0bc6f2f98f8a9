/*
 * Generic SQLite repository that maps DTOs to table entities through AutoMapper and back. Every
 * read and write takes the single static Locker.Object, so all repositories of every type run one
 * at a time. Writes call overridable hooks before and after the database call and retry failures
 * after a blocking half-second delay. The final failure is reported to App Center before being
 * rethrown. Reads turn their results into lists while the lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using AutoMapper;
using Galdetec.App.Core.Infrastructure.Ioc;
using Microsoft.AppCenter.Crashes;
using SQLite;

namespace Galdetec.App.Core.Infrastructure
{
    public class Repository<TDto, TEntity> : IRepository<TDto, TEntity>, IContainerHost where TDto : class where TEntity : IDataEntity, new()
    {
        protected SQLiteConnection _context;
        protected readonly TableQuery<TEntity> _table;
        protected IMapper _mapper;
        private const int _maxRetry = 5;

        public Repository(IDatabase context)
        {
            // With the Database implementation, this is the one shared static connection.
            _context = context.Connection;
            _table = _context.Table<TEntity>();

            // _mapper is assigned only in SetContainer, and every Map call depends on it being
            // set.
            Bootstrapper.InjectContainerToHost(this);
        }

        public void SetContainer(IContainer container)
        {
            _mapper = container.Resolve<IMapper>();
        }

        public virtual TDto FirstOrDefault()
        {
            lock (Locker.Object)
            {
                try
                {
                    var entity = _table.FirstOrDefault();
                    return Map(entity);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public virtual TDto FirstOrDefault(Func<TEntity, bool> specification)
        {
            lock (Locker.Object)
            {
                try
                {
                    // specification is a Func, not an expression, so it binds to LINQ-to-objects:
                    // rows are read from the table and tested in memory rather than filtered in
                    // SQL. The same holds for Select and Count with a specification.
                    var entity = _table.FirstOrDefault(specification);
                    return Map(entity);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public virtual IEnumerable<TDto> Select()
        {
            lock (Locker.Object)
            {
                try
                {
                    // The table query is lazy; Map's ToList runs it while the lock is still held,
                    // so no query executes after the lock is released.
                    var entity = _table;
                    return Map(entity);
                }
                catch (Exception)
                {
                    throw;
                }

            }
        }

        public virtual IEnumerable<TDto> Select(Func<TEntity, bool> specification)
        {
            lock (Locker.Object)
            {
                try
                {
                    var entity = _table.Where(specification);
                    return Map(entity);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Inserts the mapped entity and returns it mapped back, so anything the insert or the
        /// hooks set on the entity appears in the result. On failure it waits 500 ms and calls
        /// itself with retry + 1. With _maxRetry at 5, that allows up to six attempts and 2.5 s of
        /// waiting before the crash report and rethrow.
        /// </summary>
        public virtual TDto Add(TDto item, int retry = 0)
        {
            lock (Locker.Object)
            {
                try
                {
                    var entity = Map(item);
                    OnAdding(entity);
                    _context.Insert(entity);
                    OnAdded(entity);
                    return Map(entity);
                }
                catch (Exception e)
                {
                    if (retry < _maxRetry)
                    {
                        Delay();
                        // Recursing inside the lock works because the monitor is re-entrant for
                        // the same thread; the DTO is mapped again on every attempt.
                        return Add(item, retry + 1);
                    }
                    else
                    {
                        SendCrash("Add", e);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Batch form of Add: one InsertAll for all entities, retried as a whole under the same
        /// rules.
        /// </summary>
        public virtual IEnumerable<TDto> Add(IEnumerable<TDto> items, int retry = 0)
        {
            lock (Locker.Object)
            {
                try
                {
                    var entities = Map(items);
                    OnAdding(entities);
                    _context.InsertAll(entities);
                    OnAdded(entities);
                    return Map(entities);
                }
                catch (Exception e)
                {
                    if (retry < _maxRetry)
                    {
                        Delay();
                        return Add(items, retry + 1);
                    }
                    else
                    {
                        SendCrash("Add", e);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the row matching the entity's primary key, with the same hook order and retry
        /// budget as Add.
        /// </summary>
        public virtual TDto Update(TDto item, int retry = 0)
        {
            lock (Locker.Object)
            {
                try
                {
                    var entity = Map(item);
                    OnUpdating(entity);
                    _context.Update(entity);
                    OnUpdated(entity);
                    return Map(entity);
                }
                catch (Exception e)
                {
                    if (retry < _maxRetry)
                    {
                        Delay();
                        return Update(item, retry + 1);
                    }
                    else
                    {
                        SendCrash("Update", e);
                        throw;
                    }
                }
            }
        }

        public virtual IEnumerable<TDto> Update(IEnumerable<TDto> items, int retry = 0)
        {
            lock (Locker.Object)
            {
                try
                {
                    var entities = Map(items);
                    OnUpdating(entities);
                    _context.UpdateAll(entities);
                    OnUpdated(entities);
                    return Map(entities);
                }
                catch (Exception e)
                {
                    if (retry < _maxRetry)
                    {
                        Delay();
                        return Update(items, retry + 1);
                    }
                    else
                    {
                        SendCrash("Update", e);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Add and Update, DeleteAll, Delete and the reads do not retry; errors go straight
        /// to the caller.
        /// </summary>
        public virtual void DeleteAll()
        {
            lock (Locker.Object)
            {
                try
                {
                    _context.DeleteAll<TEntity>();
                }
                catch (Exception)
                {
                    throw;
                }

            }
        }

        public virtual void Delete(TDto item)
        {
            lock (Locker.Object)
            {
                try
                {
                    var entity = Map(item);
                    // The row is found by the primary key of the mapped entity.
                    _context.Delete(entity);
                }
                catch (Exception)
                {
                    throw;
                }

            }
        }

        /// <summary>
        /// With no specification, Count goes through TableQuery and is counted by SQLite.
        /// </summary>
        public virtual int Count()
        {
            int count = 0;
            lock (Locker.Object)
            {
                if (_table != null)
                {
                    count = _table.Count();
                }
            }
            return count;
        }

        public virtual int Count(Func<TEntity, bool> specification)
        {
            int count = 0;
            lock (Locker.Object)
            {
                var query = _table.Where(specification);
                if (query != null)
                {
                    count = query.Count();
                }
            }
            return count;
        }

        /// <summary>
        /// Insert hook order is OnAdding before the insert and OnAdded after it. Both run inside
        /// the lock and within each retry attempt, so they can run more than once for one call.
        /// </summary>
        public virtual void OnAdding(TEntity entity)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnAdding(IEnumerable<TEntity> entities)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnUpdating(TEntity entity)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnUpdating(IEnumerable<TEntity> entities)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnAdded(TEntity entity)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnAdded(IEnumerable<TEntity> entities)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnUpdated(TEntity entity)
        {
            // can be overriden for specific logic in subclass.
        }

        public virtual void OnUpdated(IEnumerable<TEntity> entities)
        {
            // can be overriden for specific logic in subclass.
        }

        protected virtual TEntity Map(TDto dto)
        {
            return _mapper.Map<TDto, TEntity>(dto);
        }

        protected virtual TDto Map(TEntity entity)
        {
            return _mapper.Map<TEntity, TDto>(entity);
        }

        protected IEnumerable<TEntity> Map(IEnumerable<TDto> dtos)
        {
            // ToList makes the mapping eager, so the result is fully built before the lock is
            // released.
            return dtos.Select(dto => Map(dto)).ToList();
        }

        protected IEnumerable<TDto> Map(IEnumerable<TEntity> entities)
        {
            return entities.Select(entity => Map(entity)).ToList();
        }

        protected void Delay()
        {
            // Blocks the calling thread while the lock is held, stalling every other repository
            // call for the length of the delay.
            Task.Delay(500).GetAwaiter().GetResult();
        }

        protected void SendCrash(string function, Exception e)
        {
            // Only the message of the caught exception is sent, inside a new exception naming the
            // function and entity type; the original stack trace is not included.
            Crashes.TrackError(new Exception($"File:{nameof(Repository<TDto, TEntity>)}.cs Function:{function} ModelType:{typeof(TEntity).ToString()} Exception.Message:{e.Message}"));
        }
    }

    public static class Locker
    {
        /// <summary>
        /// Shared by every Repository instance, whatever its type arguments.
        /// </summary>
        public static readonly object Object = new object();
    }
}
