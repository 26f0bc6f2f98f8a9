/*
 * Describes one synchronization request, which is both passed directly to the manager and
 * published as a TinyMessenger message. The private constructors are reached only through the
 * static factory methods, which set the type, target entity, group, direction and callback each
 * kind of request needs.
 */
using System;
using System.Linq;
using System.Reflection;
using Galdetec.App.Core.Infrastructure;
using TinyMessenger;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationRequest : ITinyMessage
    {
        public SynchronizationType SynchronizationType { get; private set; }
        public Type EntityType { get; private set; }
        public Action<SynchronizationResult> Callback { get; private set; }
        public string Group { get; private set; }
        public SynchronizationDirection SynchronizationDirection { get; private set; }
        /// <summary>
        /// Used by both ForEntity overloads; it is the only constructor that sets a direction.
        /// </summary>
        private SynchronizationRequest(Type entityType, SynchronizationDirection synchronizationDirection, Action<SynchronizationResult> callback)
        {
            SynchronizationType = SynchronizationType.SyncOneEntity;
            EntityType = entityType;
            Callback = callback;
            this.SynchronizationDirection = synchronizationDirection;
        }

        /// <summary>
        /// Used for full-pass requests. EntityType stays null, and the direction is left at the
        /// enum's zero value.
        /// </summary>
        private SynchronizationRequest(SynchronizationType synchronizationType, string group = null, Action<SynchronizationResult> callback = null)
        {
            SynchronizationType = synchronizationType;
            EntityType = null;
            Callback = callback;
            this.Group = group;
        }

        /// <summary>
        /// Used for single-entity resync. There is no group, and the direction stays at its zero
        /// value.
        /// </summary>
        private SynchronizationRequest(SynchronizationType synchronizationType, Type entityType, Action<SynchronizationResult> callback)
        {
            SynchronizationType = synchronizationType;
            EntityType = entityType;
            Callback = callback;
        }

        /// <summary>
        /// ITinyMessage requires a sender; the request reports itself.
        /// </summary>
        public Object Sender => this;

        #region Factory Methods

        /// <summary>
        /// The generic constraint enforces IDataEntity at compile time, so no runtime check is
        /// needed here.
        /// </summary>
        public static SynchronizationRequest ForEntity<TEntity>(SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default, Action<SynchronizationResult> callback = null) 
            where TEntity : IDataEntity, new()
        {
            return new SynchronizationRequest(typeof(TEntity), synchronizationDirection, callback);
        }

        /// <summary>
        /// Validates at runtime, since any Type can be passed. If IDataEntity is not among the
        /// type's implemented interfaces, it throws InvalidCastException before a request is built.
        /// </summary>
        public static SynchronizationRequest ForEntity(Type entityType, SynchronizationDirection synchronizationDirection = SynchronizationDirection.Default, Action<SynchronizationResult> callback = null)
        {
            var interfaces = entityType.GetTypeInfo().ImplementedInterfaces;
            var isSynchronizableType = Array.Exists(interfaces.ToArray(), i => i == typeof(IDataEntity));

            if (!isSynchronizableType)
                throw new InvalidCastException("The type must implement IDataEntity to be synchronizable.");

            return new SynchronizationRequest(entityType, synchronizationDirection, callback); 
        }

        public static SynchronizationRequest SynchonizeAll(string group = null, Action<SynchronizationResult> callback = null)
        {
            return new SynchronizationRequest(SynchronizationType.SyncAllEntities, group, callback);
        }

        /// <summary>
        /// Carries no group and no callback, so a full resync reports completion only through the
        /// manager's events and messages.
        /// </summary>
        public static SynchronizationRequest ReSynchonizeAll()
        {
            return new SynchronizationRequest(SynchronizationType.ReSyncAllEntities);
        }

        public static SynchronizationRequest ReSynchronizeOne<TEntity>(Action<SynchronizationResult> callback = null) 
            where TEntity : IDataEntity, new()
        {
            return new SynchronizationRequest(SynchronizationType.ReSyncOneEntity, typeof(TEntity), callback);
        }
        #endregion
    }
}
