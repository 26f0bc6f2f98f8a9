using System;

namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// SynchronizationKeyAttribute that indicates a uniqueidentifier key column for each database.
    /// This is different from PrimaryKeyAttribute beacuse primary key could have differente values on
    /// each device.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class SynchronizationKeyAttribute : Attribute
    {
        /// <summary>
        /// Marks the key shared across devices and server; exactly one property per entity is
        /// expected.
        /// </summary>
        public SynchronizationKeyAttribute() : base()
        {
        }
    }

    /// <summary>
    /// The wrapper only accepts this on an Int32 property; on any other type the entity is
    /// rejected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class ProfileKeyAttribute : Attribute
    {
        public ProfileKeyAttribute() : base()
        {
        }
    }

	/// <summary>
	/// Optional; it is needed only when the Guid key is read, and must be on a Guid-typed property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public class GuidKeyAttribute : Attribute
	{
		public GuidKeyAttribute() : base()
		{
		}
	}

    /// <summary>
    /// UpdatedAt indicates the date the entity was updated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class UpdatedAtAttribute : Attribute
    {
        public UpdatedAtAttribute() : base()
        {
        }
    }

    /// <summary>
    /// IsRemoved identifies that the entity is marked as removed, but the physical record is not deleted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class IsRemovedAttribute : Attribute
    {
        public IsRemovedAttribute() : base()
        {
        }
    }

    /// <summary>
    /// SyncState property indicates the state of the entity record in the synchronization process.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class SyncStateAttribute : Attribute
    {
        public SyncStateAttribute() : base()
        {
        }
    }
}
