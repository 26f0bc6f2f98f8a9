/*
 * Stores an impersonation entry pairing an impersonator and an impersonated user id. RepositoryId
 * is the local auto-incremented key, and ExternalId is tagged for synchronization.
 */
using Galdetec.App.Core.Synchronization;
using System.Collections.Generic;

namespace Galdetec.App.Data.Entities
{
    public class ImpersonatedUser : SynchronizableDataEntity
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int RepositoryId { get; set; }

        [SynchronizationKey]
        public int ExternalId { get; set; }

        //Impersonator user id
        public int ImpersonatorUserId { get; set; }

        //Impersonated (user being impersonated) user id
        public int ImpersonatedUserId { get; set; }

        public int ImpersonatedGaldetecUserId { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }

        public bool IsCrossEnvironmentDelegation { get; set; }

        /// <summary>
        /// Ignored by SQLite, so the group ids are null when the row is read back from the table.
        /// </summary>
        [SQLite.Ignore]
        public IEnumerable<int> UserGroup { get; set; }
    }
}
