/*
 * Backs a page where the user picks payment-type filters for expenses. Initialize takes the
 * current selected filters, and it must run before OnAppearing, which reads them. OnAppearing
 * loads fresh candidates from the filter manager and checks those whose ItemId matches a checked
 * selected item. Tapping an item flips its check state. ApplyFilters rebuilds the selected list in
 * place from the checked candidates and leaves the page. ResetFilters reloads the candidates and
 * empties the selected list.
 */
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Filters;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace Galdetec.App.ViewModels
{
    public class ExpenseFiltersViewModel : GaldetecBaseViewModel, IParametizableViewModel<ExpenseFiltersParameters>
    {
        /// <summary>
        /// The items shown for editing. They are reloaded from the manager on each appearance and
        /// on reset.
        /// </summary>
        private ExpenseFilters _expenseFiltersCandidates;
        /// <summary>
        /// The filters handed in through Initialize. Apply and Reset change its PaymentTypeFilters
        /// list in place rather than replacing it, so any other holder of that list sees the
        /// result.
        /// </summary>
        private ExpenseFilters _expenseFilters;
        private MultiselectionFilterItem _paymentTypeSelected;
        private ICommand _applyFiltersCommand;
        private ICommand _resetFiltersCommand;
        private readonly IExpenseFilterManager _expenseFiltersManager;
        
        public ExpenseFilters ExpenseFiltersCandidates
        {
            get => _expenseFiltersCandidates;
            set
            {
                if (Equals(_expenseFiltersCandidates, value))
                    return;
                _expenseFiltersCandidates = value;
                OnPropertyChanged();
            }
        }
        
        public ExpenseFilters ExpenseFiltersSelected
        {
            get => _expenseFilters;
            set
            {
                if (Equals(_expenseFilters, value))
                    return;
                _expenseFilters = value;
                OnPropertyChanged();
            }
        }
        
        public MultiselectionFilterItem PaymentTypeFilterItemSelected
        {
            get => _paymentTypeSelected;
            set
            {
                // This returns early only when the value equals the stored field, which this
                // setter never assigns.
                if (Equals(_paymentTypeSelected, value))
                    return;
                
                // A non-null value has its IsChecked flipped, so each selection acts as a toggle.
                // A null value only raises the change notification.
                if (value != null && _paymentTypeSelected != value)
                    value.IsChecked = !value.IsChecked;
                
                OnPropertyChanged();
            }
        }

        public ICommand ApplyFiltersCommand
        {
            get => _applyFiltersCommand;
            set
            {
                if (Equals(_applyFiltersCommand, value))
                    return;
                _applyFiltersCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ResetFiltersCommand
        {
            get => _resetFiltersCommand;
            set
            {
                if (Equals(_resetFiltersCommand, value))
                    return;
                _resetFiltersCommand = value;
                OnPropertyChanged();
            }
        }

        public ExpenseFiltersViewModel(IExpenseFilterManager expenseFilterManager, 
            IProfileManager profileManager)
            : base(profileManager)
        {
            _expenseFiltersManager = expenseFilterManager;
            // Both commands are created once here. Their setters raise change notifications only
            // if a different instance is assigned later.
            ApplyFiltersCommand = new Command(ApplyFilters);
            ResetFiltersCommand = new Command(ResetFilters);
        }
        
        private void ResetFilters()
        {
            ExpenseFiltersCandidates = _expenseFiltersManager.GetCandidateFilters();
            // The selected list is emptied at once, not on apply, so the reset takes effect even
            // if the user never presses apply.
            ExpenseFiltersSelected.PaymentTypeFilters.Clear();
        }
        
        private void ApplyFilters()
        {
            // The shared selected list is emptied in place and refilled, so only candidates checked
            // at apply time remain. Unchecked items are never in the emptied list when reached, so
            // the removal branch finds nothing.
            ExpenseFiltersSelected.PaymentTypeFilters.Clear();
            foreach (var paymentTypeFilter in ExpenseFiltersCandidates.PaymentTypeFilters)
            {
                if (paymentTypeFilter.IsChecked)
                {
                    // With candidates A checked, B unchecked and C checked, the selected list ends
                    // as [A, C].
                    ExpenseFiltersSelected.PaymentTypeFilters.Add(paymentTypeFilter);
                }
                else
                {    
                    if (ExpenseFiltersSelected.PaymentTypeFilters.Contains(paymentTypeFilter))
                    {
                        ExpenseFiltersSelected.PaymentTypeFilters.Remove(paymentTypeFilter);
                    }
                }
            }
            
            // Leaves this page after the selected list has been rebuilt.
            Navigation.PopAsync();
        }
        
        public override void OnAppearing()
        {
            base.OnAppearing();
            
            // get candidate filters' items and set selected items as checked if they weren't filtered out previously
            ExpenseFiltersCandidates = _expenseFiltersManager.GetCandidateFilters();
            foreach (var paymentTypeFilter in ExpenseFiltersSelected.PaymentTypeFilters)
            {
                if (paymentTypeFilter.IsChecked)
                {
                    // Matching is by ItemId, not by reference, because the candidates were just
                    // reloaded from the manager.
                    var item = ExpenseFiltersCandidates.PaymentTypeFilters.FirstOrDefault(x => x.ItemId == paymentTypeFilter.ItemId);
                    item.IsChecked = true;
                }
            }
        }
        
        public void Initialize(ExpenseFiltersParameters parameters)
        {
            // OnAppearing and both commands read this value, so it needs to be set first.
            ExpenseFiltersSelected = parameters.ExpenseFilters;
        }
    }
}
