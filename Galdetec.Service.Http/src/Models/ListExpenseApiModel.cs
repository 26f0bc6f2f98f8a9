using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The list of expenses API model.
    /// </summary>
    public class ListExpenseApiModel
    {
        /// <summary>
        /// Gets or sets the total items.
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// Gets or sets the expenses.
        /// </summary>
        public IList<SummarizedExpenseApiModel> Expenses { get; set; }
    }
}
