/*
 * Builds the display list for a read-only set of expenses passed in through navigation parameters.
 * Initialize stores the parameters, and each appearance rebuilds the list: every SummarizedExpense
 * is matched by id to the current user's category and payment type, and the result replaces
 * Expenses in a single assignment. EmptyExpenses follows that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

using Galdetec.App.Core.ViewModels;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.ViewModels.NavigationParameters;

namespace Galdetec.App.ViewModels
{
    public class InformativeExpenseListViewModel : GaldetecBaseViewModel, IParametizableViewModel<InformativeExpenseListParameters>
    {
        private readonly IExpenseManager _expenseManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IPaymentTypeManager _paymentTypeManager;

        /// <summary>
        /// Kept from Initialize, where a null argument leaves the previous value in place; LoadData
        /// reads ExpensesList from it, so non-null parameters must arrive before the page appears.
        /// </summary>
        private InformativeExpenseListParameters _parameters;

        private Profile _userProfile;
        public Profile UserProfile
        {
            get => _userProfile;
            set
            {
                if (Equals(_userProfile, value))
                {
                    return;
                }

                _userProfile = value;
                OnPropertyChanged(nameof(UserProfile));
            }
        }

        private ObservableCollection<MenuItemSummarizedExpense> _expenses;
        public ObservableCollection<MenuItemSummarizedExpense> Expenses
        {
            get => _expenses;
            set
            {
                if (Equals(Expenses, value))
                {
                    return;
                }

                _expenses = value;
                OnPropertyChanged(nameof(EmptyExpenses));
                OnPropertyChanged(nameof(Expenses));
            }
        }

        public bool EmptyExpenses
        {
            // True for a null collection or one with no items; the Expenses setter raises its
            // notification because its value depends on that collection.
            get => Expenses == null || !Expenses.Any();
        }

        public InformativeExpenseListViewModel(IProfileManager profileManager, IExpenseManager expenseManager, ICategoryManager categoryManager, IPaymentTypeManager paymentTypeManager)
            : base(profileManager)
        {
            _expenseManager = expenseManager;
            _categoryManager = categoryManager;
            _paymentTypeManager = paymentTypeManager;
            Expenses = new ObservableCollection<MenuItemSummarizedExpense>();
        }

        public void Initialize(InformativeExpenseListParameters parameters)
        {
            if (parameters != null)
            {
                _parameters = parameters;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }



        private void LoadData()
        {
            var resultItemsList = new List<MenuItemSummarizedExpense>();

            UserProfile = _profileManager.GetActiveProfile();

            // Cast throws during the loop if any item is not a SummarizedExpense.
            var expensesToShow = _parameters.ExpensesList.Cast<SummarizedExpense>();

            // Categories are materialized once because the loop searches them for every expense
            // and passes the list to GetParentCategory.
            var currentCategories = _categoryManager.GetCurrentUserAllCategories().ToList();
            var currentPaymentTypes = _paymentTypeManager.GetCurrentUserAllPaymentTypes();

            foreach (var summarizedExpense in expensesToShow)
            {
                // An id with no match yields null; the subcategory name is then null, and the null
                // category goes to ShouldShowDoubleLineCategory and GetParentCategory, whose null
                // result also leaves the parent name null.
                var itemCategory = currentCategories.FirstOrDefault(x => x.Id == summarizedExpense.CategoryId);
                var itemPaymentType = currentPaymentTypes.FirstOrDefault(x => x.Id == summarizedExpense.PaymentTypeId);

                // Reimbursed expenses never use the double-line category layout; for the others
                // the category manager decides.
                resultItemsList.Add(new MenuItemSummarizedExpense
                {
                    SummarizedExpense = summarizedExpense,
                    ShowDoubleLineCategory = !summarizedExpense.State.Equals(DTO.Enum.ExpenseStateEnum.Reimbursed) && _categoryManager.ShouldShowDoubleLineCategory(itemCategory),
                    ParentCategoryMenuItem = _categoryManager.GetParentCategory(currentCategories, itemCategory)?.Name,
                    SubCategoryMenuItem = itemCategory?.Name,
                    PaymentType = itemPaymentType,
                });
            }

            // Assigning a new collection instead of adding to the old one raises the Expenses and
            // EmptyExpenses changes once for the whole list.
            Expenses = new ObservableCollection<MenuItemSummarizedExpense>(resultItemsList);

            IsFirstTime = false;
            OnPropertyChanged("EmptyItemExpenses");
        }
    }
}
