/*
 * Stores a percentage for a custom VAT rate and profile together with the date the period starts;
 * the row has no end date.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;
using System;

namespace Galdetec.App.Data.Entities
{
    public class CustomVATRatePeriod : IDataEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int IdProfile { get; set; }

        public int CustomVATRateId { get; set; }

        public decimal Percentage { get; set; }

        public DateTime StartDate { get; set; }
    }
}
