/*
 * A per diem expense covers a date range and a policy destination and holds one item per date with
 * its amount. Items default to an empty list, and each item repeats the expense external id that
 * links it back.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.DTO
{
    public class PerDiemExpense
    {
        public int RepositoryId { get; set; }
        public string ExpenseExternalId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int PolicyDestinationId { get; set; }
        public IEnumerable<PerDiemItem> Items { get; set; } = new List<PerDiemItem>();
    }

    public class PerDiemItem
    {
        public int RepositoryId { get; set; }
        public string ExpenseExternalId { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public int PerDiemItemId { get; set; }
    }
}
