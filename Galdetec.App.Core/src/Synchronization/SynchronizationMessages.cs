/*
 * Messages published through TinyMessenger: one announces that a group finished synchronizing, the
 * other that a single entity type did. Each message returns itself as Sender rather than the
 * publisher.
 */
using System;
using TinyMessenger;

namespace Galdetec.App.Core.Synchronization
{
    public class SynchronizationFinished : ITinyMessage
    {
		public readonly string Group;

		public SynchronizationFinished(string group)
        {
			Group = group;
        }

		public object Sender
		{
			get
			{
				return this;
			}
		}
    }

    public class EntitySynchronizationFinished : ITinyMessage
    {
        public object Sender
        {
            get
            {
                return this;
            }
        }

        public Type EntityType { get; private set; }

        public EntitySynchronizationFinished(Type entityType)
        {
            EntityType = entityType;
        }
    }
}
