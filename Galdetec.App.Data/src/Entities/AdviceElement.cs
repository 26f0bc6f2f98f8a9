/*
 * Describes one advice entry stored in SQLite for a profile and an advice, with its order
 * position, title, text, image reference and display time in seconds.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class AdviceElement : IDataEntity
    {
        /// <summary>
        /// The same auto-incremented Id serves as both the local primary key and the
        /// synchronization key.
        /// </summary>
        [PrimaryKey, AutoIncrement, SynchronizationKey]
        public int Id { get; set; }

        public int ProfileId { get; set; }

        public int AdviceId { get; set; }

        public int OrderNumber { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string ImageUrl { get; set; }

        public string ImageNameAndVersion { get; set; }

        public int SecondsShowing { get; set; }

        /// <summary>
        /// Delegation Advices
        /// </summary>
        public bool DelegationOnly { get; set; }

        public bool DelegationBackOnly { get; set; }
    }
}
