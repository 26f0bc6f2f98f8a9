/*
 * Links a custom VAT rate to a category for a profile, and Default flags whether that link is a
 * default one.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
    public class CustomVATRateCategory : IDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int IdProfile { get; set; }

        public int CustomVATRateId { get; set; }

        public int CategoryId { get; set; }

        public bool Default { get; set; }
    }
}
