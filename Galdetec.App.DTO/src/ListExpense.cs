/*
 * Pairs summarized expenses with a Total count kept apart from the list's own count.
 */
using System.Collections.Generic;

namespace Galdetec.App.DTO
{
    public class ListExpense
    {
        public int Total { get; set; }

        public IList<SummarizedExpense> Expenses { get; set; }
    }
}
