/*
 * Delegation row linking a profile to a user with a delegation type. Its single Id is the primary
 * key, autoincrement and synchronization key.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO.Enum;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class UserToDelegate : IDataEntity
    {
        [PrimaryKey, AutoIncrement, SynchronizationKey]
        public int Id { get; set; }

        public int ProfileId { get; set; }

        public int UserId { get; set; }

        public DelegationTypeEnum DelegationType { get; set; }
    }
}
