/*
 * Records, per profile, an expense external id together with the time stored in
 * SentToAppCenterTime, under an auto-incremented Id.
 */
using System;
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class ExpenseWaitingToBeProcessedLongTime : IDataEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public int ProfileId { get; set; }
        public string ExternalId { get; set; }
        public DateTime SentToAppCenterTime { get; set; }
    }
}
