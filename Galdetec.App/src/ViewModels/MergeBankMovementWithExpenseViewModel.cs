/*
 * Lists the expenses a bank movement can be reconciled with, and merges the movement into the one
 * the user picks. Initialize stores the navigation parameters. OnAppearing then builds the
 * candidate list from those parameters, resolving each expense's category and payment type into a
 * display item. Picking an item re-reads that expense by id, marks the bank movement as
 * conciliated, records the movement's external id on the expense, sets the expense to Validated,
 * saves it and opens the saved-expenses screen. Initialize must be given parameters before the
 * page appears or an item is picked, because both of those paths read them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class MergeBankMovementWithExpenseViewModel : GaldetecBaseViewModel, IParametizableViewModel<MergeBankMovementWithExpenseParams>
    {
        private readonly IExpenseManager _expenseManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IPaymentTypeManager _paymentTypeManager;

        /// <summary>
        /// Set only by Initialize with a non-null argument, and read by both LoadData and the
        /// SelectedExpenseData setter.
        /// </summary>
        public MergeBankMovementWithExpenseParams _parameters;
        private Profile _userProfile;
        private ObservableCollection<MenuItemSummarizedExpense> _reconciliableExpenses;
        private MenuItemSummarizedExpense _selectedExpenseData;
        
        /// <summary>
        /// Together with _bankMovement, holds the pair from the most recent merge.
        /// </summary>
        private Expense _expense;
        private Expense _bankMovement;

        public Profile UserProfile
        {
            get => _userProfile;
            set
            {
                if (Equals(_userProfile, value))
                    return;

                _userProfile = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<MenuItemSummarizedExpense> ReconciliableExpenses
        {
            get => _reconciliableExpenses;
            set
            {
                if (Equals(ReconciliableExpenses, value))
                    return;

                _reconciliableExpenses = value;
                // EmptyExpenses is derived from this collection, so its change is raised here too.
                OnPropertyChanged(nameof(EmptyExpenses));
                OnPropertyChanged();
            }
        }
        public MenuItemSummarizedExpense SelectedExpenseData
        {
            get => _selectedExpenseData;
            set
            {
                if (Equals(_selectedExpenseData, value))
                    return;

                // Only a selection whose summary is an Expense starts a merge. A null or cleared
                // selection, or any other SummarizedExpense kind, only raises the property change.
                if (value?.SummarizedExpense is Expense selectedExpense)
                {
                    // Without a bank movement in the parameters, no merge is run.
                    if (_parameters.BankMovementToReconcile != null)
                    {
                        _bankMovement = _parameters.BankMovementToReconcile;
                        // The expense is fetched from the manager by id, so the merge works on the
                        // stored record and not on the list's summary object.
                        _expense = _expenseManager.GetExpense(selectedExpense.Id);

                        MergeBankMovementWithExpense(_expense, _bankMovement);
                    }
                }
                
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True both when the collection is null and when it has no items.
        /// </summary>
        public bool EmptyExpenses => ReconciliableExpenses == null || !ReconciliableExpenses.Any();

        public MergeBankMovementWithExpenseViewModel(
            IProfileManager profileManager, 
            IExpenseManager expenseManager,
            ICategoryManager categoryManager,
            IPaymentTypeManager paymentTypeManager) : base(profileManager)
        {
            _expenseManager = expenseManager;
            _categoryManager = categoryManager;
            _paymentTypeManager = paymentTypeManager;
            
            // Starting with an empty collection gives bindings and EmptyExpenses a list to read
            // before LoadData runs.
            ReconciliableExpenses = new ObservableCollection<MenuItemSummarizedExpense>();
        }

        public void Initialize(MergeBankMovementWithExpenseParams parameters)
        {
            // A null argument leaves any earlier parameters in place.
            if (parameters != null)
            {
                _parameters = parameters;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The list is rebuilt from the parameters every time the page appears.
            LoadData();
        }

        private void LoadData()
        {
            var reconciliableExpensesList = new List<MenuItemSummarizedExpense>();
            
            UserProfile = ProfileManager.GetActiveProfile();
            
            // Cast throws InvalidCastException if any element is not a SummarizedExpense.
            var reconciliableExpenses = _parameters.ReconciliableExpensesList.Cast<SummarizedExpense>();
            
            // Categories are materialized once, because every item searches them and
            // GetParentCategory receives the whole list.
            var categories = _categoryManager.GetCurrentUserAllCategories().ToList();
            var paymentTypes = _paymentTypeManager.GetCurrentUserAllPaymentTypes();

            foreach (var summarizedExpense in reconciliableExpenses)
            {
                // FirstOrDefault yields null when no id matches. In that case PaymentType is null,
                // and the ?. operators make both category names null.
                var paymentType = paymentTypes
                    .FirstOrDefault(i => i.Id == summarizedExpense.PaymentTypeId);
                
                var subCategory = categories
                    .FirstOrDefault(x => x.Id == summarizedExpense.CategoryId);
                
                reconciliableExpensesList.Add(new MenuItemSummarizedExpense
                {
                    SummarizedExpense = summarizedExpense,
                    ShowCategoryInfo = true,
                    ShowDoubleLineCategory = !summarizedExpense.State.Equals(ExpenseStateEnum.ManualDigital) 
                                                 && _categoryManager.ShouldShowDoubleLineCategory(subCategory),
                    ParentCategoryMenuItem = _categoryManager.GetParentCategory(categories, subCategory)?.Name,
                    SubCategoryMenuItem = subCategory?.Name,
                    PaymentType = paymentType
                });
            }
            
            // Assigning a new collection in one step raises the setter's change notifications a
            // single time.
            ReconciliableExpenses = new ObservableCollection<MenuItemSummarizedExpense>(reconciliableExpensesList);
            
            IsFirstTime = false;
            
            OnPropertyChanged("EmptyItemExpenses");
        }
        
        private void MergeBankMovementWithExpense(Expense expense, Expense bankMovement)
        {
            // The bank movement is flagged and updated through UpdateExpenseNoSync before the
            // expense is saved.
            bankMovement.BankMovementConciliated = true;
            _expenseManager.UpdateExpenseNoSync(bankMovement);
            
            // Replaces any earlier conciliation list with a single entry, this movement's external
            // id.
            expense.ConciliatedWithBankMovementsExternalIds = new List<string>{bankMovement.ExternalId};
            expense.State = ExpenseStateEnum.Validated;
            
            _expenseManager.SaveExpense(expense);
            
            // Runs only after both records have been written.
            Navigation.PushMain<SavedExpensesViewModel>();
        }
    }
}
