/*
 * Stores an amount for one custom VAT rate under a profile and an external id, as a locally keyed
 * row outside synchronization.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class CustomVATRateAmount : IDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int IdProfile { get; set; }

        public string ExternalId { get; set; }

        public int CustomVATRateId { get; set; }

        public decimal Amount { get; set; }
    }
}
