/*
 * Builds payment-type filter options and uses them to narrow a set of summarized expenses.
 * GetCandidateFilters returns an unchecked item with ItemId 0 for expenses without a payment type,
 * followed by one item for each non-removed payment type with UserId 0 in the active user's
 * profile. FilterExpenses keeps an expense when any checked item matches it.
 */
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.DTO;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Filters;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Managers
{
    public class ExpenseFilterManager : IExpenseFilterManager
    {
        private readonly IPaymentTypeRepository _paymentTypeRepository;
        private readonly IProfileManager _profileManager;
        public ExpenseFilterManager(IProfileManager profileManager, IPaymentTypeRepository paymentTypeRepository)
        {
            _paymentTypeRepository = paymentTypeRepository;
            _profileManager = profileManager;
        }

        public IEnumerable<SummarizedExpense> FilterExpenses(ExpenseFilters filters,
            IEnumerable<SummarizedExpense> expenseData)
        {
            // The Where is lazy, so the filters are read when the result is enumerated.
            return expenseData.Where(expense => FullFilsFilters(filters, expense));
        }

        private bool FullFilsFilters(ExpenseFilters filters, SummarizedExpense expense)
        {
            var result = false;

            // With no items at all, every expense passes. With items but none checked, no expense
            // passes. A checked item with ItemId 0 matches a null PaymentTypeId, and a checked
            // item with ItemId 5 matches PaymentTypeId 5.
            if (!filters.PaymentTypeFilters.Any())
                result = true;
            else
            {
                result = filters.PaymentTypeFilters.Where(f => f.IsChecked && (f.ItemId == 0 && !expense.PaymentTypeId.HasValue || f.ItemId == expense.PaymentTypeId)).Any();
            }

            return result;
        }

        public ExpenseFilters GetCandidateFilters()
        {
            var userProfileId = _profileManager.GetActiveUserId();
            var filters = new ExpenseFilters()
            {
                PaymentTypeFilters = {new MultiselectionFilterItem()
                        { ItemId = 0, IsChecked = false, ItemName = LiteralsHelper.GetLiteral("ExpenseFilters_WithoutPaymentType") }
                }
            };

            filters.PaymentTypeFilters.AddRange(
                _paymentTypeRepository.Select(x => !x.IsRemoved && x.IdProfile == userProfileId && x.UserId == 0)
                    .Select(
                        pt => new MultiselectionFilterItem { ItemId = pt.Id, ItemName = pt.Name, IsChecked = false })
                        .ToList());

            return filters;
        }
    }
}
