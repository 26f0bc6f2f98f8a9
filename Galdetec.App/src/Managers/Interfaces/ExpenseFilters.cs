/*
 * Holds the selected payment type filters for expense lists and a command that clears one of them.
 * Running the command removes the first filter whose ItemId matches the command parameter. It then
 * broadcasts a refresh message so subscribers reload the saved expenses list.
 */
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Filters;
using Xamarin.Forms;

namespace Galdetec.App.Managers.Interfaces
{
    public class ExpenseFilters
    {
        public List<IMultiSelectionFilter> PaymentTypeFilters { get; set; }

        public bool HasFiltersSelected => PaymentTypeFilters.Any();

        public System.Windows.Input.ICommand CleanPaymentTypeCommand { get; set; }

        public ExpenseFilters()
        {
            PaymentTypeFilters = new List<IMultiSelectionFilter>();
            CleanPaymentTypeCommand = new Command(CleanPaymentTypeFilter);
        }

        private void CleanPaymentTypeFilter(object id)
        {
            // A parameter that is not an int becomes null, so nothing is removed but the refresh
            // message is still sent.
            var paymentTypeFilterId = id as int?;
            if (paymentTypeFilterId != null && PaymentTypeFilters.Any(x => x.ItemId == paymentTypeFilterId))
            {
                PaymentTypeFilters.Remove(PaymentTypeFilters.FirstOrDefault(x => x.ItemId == paymentTypeFilterId));
            }

            MessagingCenter.Send(new object(), "RefreshSavedExpensesList");
        }
    }
}
