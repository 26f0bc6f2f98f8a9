/*
 * Lets the user tick any number of bank movements for one payment method and reconcile all of them
 * with a single expense. Initialize supplies the expense and the payment method. On each
 * appearance the movements available for that method are loaded as unticked items. The command
 * then flags every ticked movement as conciliated, stores their external ids on the expense, sets
 * the expense to Validated, saves it and opens the saved-expenses screen.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class MergeExpenseWithBankMovementsViewModel : GaldetecBaseViewModel, IParametizableViewModel<MergeExpenseWithBankMovementsParams>
    {
        protected readonly IExpenseManager _expenseManager;

        private Expense _expense;
        /// <summary>
        /// Filters which bank movements GetReconcilableBankMovements returns in LoadData.
        /// </summary>
        private int _selectedPaymentMethod;
        private ObservableCollection<SelectableExpense> _availableMovements;
        private ICommand _mergeMovementsWithExpenseCommand;

        public ObservableCollection<SelectableExpense> AvailableMovements
        {
            get => _availableMovements;
            set
            {
                if (Equals(AvailableMovements, value))
                    return;
                _availableMovements = value;
                OnPropertyChanged();
            }
        }
        
        public ICommand MergeMovementsWithExpenseCommand
        {
            get => _mergeMovementsWithExpenseCommand;
            set
            {
                if (Equals(_mergeMovementsWithExpenseCommand, value))
                    return;
                
                _mergeMovementsWithExpenseCommand = value;
                OnPropertyChanged();
            }
        }

        public MergeExpenseWithBankMovementsViewModel(IProfileManager profileManager, IExpenseManager expenseManager) 
            : base(profileManager)
        {
            _expenseManager = expenseManager;

            // The bound command runs the merge on the ticked items.
            MergeMovementsWithExpenseCommand = new Command(() => { MergeExpenseWithMovements(); });
        }

        public void Initialize(MergeExpenseWithBankMovementsParams parameters)
        {
            // LoadData and the merge both depend on these two values, so Initialize has to run
            // before the page appears.
            _expense = parameters.Expense;
            _selectedPaymentMethod = parameters.SelectedPaymentMethod;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }
        
        private void LoadData()
        {
            // Every movement starts unticked and without category info. The Cast throws if an
            // element is not a SummarizedExpense.
            var availableMovements = _expenseManager.GetReconcilableBankMovements(_selectedPaymentMethod)
                .Cast<SummarizedExpense>()
                .Select(x => new SelectableExpense
                {
                    Checked = false, 
                    Expense = new MenuItemSummarizedExpense
                    {
                        SummarizedExpense = x,
                        ShowCategoryInfo = false
                    }
                });

            AvailableMovements = new ObservableCollection<SelectableExpense>(availableMovements);
            IsFirstTime = false;
        }
        
        private void MergeExpenseWithMovements()
        {
            // The query is deferred, so each later use re-reads the current Checked flags of
            // AvailableMovements.
            var movementsToMerge = AvailableMovements.Where(x => x.Checked).Select(x => x.Expense);

            // When nothing is ticked, the command returns without updating, saving or navigating.
            if (!movementsToMerge.Any())
                return;
                
            foreach (var movement in movementsToMerge)
            {
                var expense = movement.SummarizedExpense as Expense;
                // Each ticked movement is marked conciliated and updated through
                // UpdateExpenseNoSync before the expense itself is saved.
                expense.BankMovementConciliated = true;
                _expenseManager.UpdateExpenseNoSync(expense);
            }

            // Replaces any earlier list with the ticked movements' external ids. For example,
            // ticking two movements stores two ids.
            _expense.ConciliatedWithBankMovementsExternalIds = movementsToMerge.Select(x => x.SummarizedExpense.ExternalId);
            
            _expense.State = ExpenseStateEnum.Validated;
            
            // The expense is saved as Validated, and then the saved-expenses screen is pushed.
            _expenseManager.SaveExpense(_expense);
            
            Navigation.PushMain<SavedExpensesViewModel>();
        }
    }
}
