/*
 * Lists the active profile's expenses that can be attached to a conciliation, and when one is
 * picked it adds it to the parameters' Justificant list and goes back. Initialize stores the
 * navigation parameters. OnAppearing then runs LoadData on every appearance. LoadData builds a new
 * collection from the repository and assigns it in one step, so the list and EmptyExpenses refresh
 * together. The selection setter relies on ExpenseParameters having been set first, because it
 * appends to its Justificant list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;

namespace Galdetec.App.ViewModels
{
    public class SelectExpenseToConcilieViewModel : GaldetecBaseViewModel, IParametizableViewModel<ConcilieExpenseParameters>
    {
        private readonly IExpenseRepository _expenseRepository;

        private Profile _userProfile;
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

        private ObservableCollection<SummarizedExpense> _expenses;
        public ObservableCollection<SummarizedExpense> Expenses
        {
            get => _expenses;
            set
            {
                if (Equals(Expenses, value))
                    return;
                _expenses = value;
                // EmptyExpenses is derived from Expenses, so it is re-notified only when the
                // collection instance is replaced, not when items are added to the same instance.
                OnPropertyChanged(nameof(EmptyExpenses));
                OnPropertyChanged();
            }
        }

        private ConcilieExpenseParameters _expenseParameters;
        public ConcilieExpenseParameters ExpenseParameters
        {
            get => _expenseParameters;
            set
            {
                if (Equals(_expenseParameters, value))
                    return;
                _expenseParameters = value;
                OnPropertyChanged();
            }
        }

        private SummarizedExpense _selectedExpenseData;
        public SummarizedExpense SelectedExpenseData
        {
            get => _selectedExpenseData;
            set
            {
                // Selection is compared by reference. A repeated pick of the same object does
                // nothing here, apart from the notification below.
                if (_selectedExpenseData != value)
                {
                    // Only items whose runtime type is Expense are added. Any other
                    // SummarizedExpense still closes the page without adding anything.
                    if (value is Expense expense)
                    {
                        ExpenseParameters.Justificant.Add(expense);
                    }

                    // Any changed selection closes the page, whether or not an item was added.
                    Navigation.PopAsync();
                }

                // Notification is raised on every set, including when the value did not change.
                OnPropertyChanged();
            }
        }

        public bool EmptyExpenses => Expenses == null || !Expenses.Any();

        public SelectExpenseToConcilieViewModel(IProfileManager profileManager, IExpenseRepository expenseRepository) : base(profileManager)
        {
            _expenseRepository = expenseRepository;
            Expenses = new ObservableCollection<SummarizedExpense>();
        }

        public void Initialize(ConcilieExpenseParameters parameters)
        {
            ExpenseParameters = parameters;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
            OnActivated();
        }

        private void LoadData()
        {
            var collection = new ObservableCollection<SummarizedExpense>();

            UserProfile = ProfileManager.GetActiveProfile();

            // Keeps expenses that need no receipt, are not removed, are not themselves
            // justificants, and belong to the active profile's IdMaster. They must also have an
            // image path, have no report, be awaiting send and be synchronized. Each match is cast
            // to SummarizedExpense.
            foreach (var item in _expenseRepository
                .Select(x => x.NeedReceipt == false &&
                        x.IsRemoved == false &&
                        x.IsJustificant == false &&
                        x.IdProfile == UserProfile.IdMaster
                        && !string.IsNullOrEmpty(x.ImagePath) &&
                        (x.ReportId == null && x.State == (int)ExpenseStateEnum.AwaitingSend
                        && x.SyncState == Galdetec.App.Core.Synchronization.SynchronizationState.Synchronized)).Cast<SummarizedExpense>())
            {
                collection.Add(item);
            }

            // Assigning the finished collection raises both Expenses and EmptyExpenses once,
            // instead of once per added item.
            Expenses = collection;
            IsFirstTime = false;
        }
    }
}
