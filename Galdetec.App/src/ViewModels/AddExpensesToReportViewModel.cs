/*
 * Backs a page that lists expenses and mileage entries the managers return as ready and not yet in
 * a report, lets the user tick them, and attaches the ticked ones to the report described by the
 * navigation parameters. Initialize stores those parameters. OnAppearing loads the list, with
 * items already in the parameters' ExpensesData pre-ticked, and re-enables adding. The add command
 * writes the choice back into ExpensesData. For a new report the change stays in that list; for an
 * existing one each added item is stamped with the report identifier, saved locally and sent to
 * the report service, after which rejected items are taken out again before the page is popped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// The parameters object is the state shared between caller and page: its ExpensesData is both
    /// the source of the pre-ticked rows and the list the add command edits.
    /// </summary>
    public class AddExpensesToReportViewModel : GaldetecBaseViewModel, IParametizableViewModel<AddExpensesToReportParameters>
    {
        #region Fields

        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly IReportRepository _reportRepository;
        private readonly ISynchronizer _synchronizer;
        private readonly IReportManager _reportManager;
        private readonly IReportService _reportService;
        private readonly ICategoryManager _categoryManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IPaymentTypeManager _paymentTypeManager;
        private readonly IExpenseManager _expenseManager;
        private readonly IMileageManager _mileageManager;

        /// <summary>
        /// Set only by Initialize with a non-null argument. LoadData and AddExpensesToReport read
        /// it without a null check, so Initialize must run before the page appears.
        /// </summary>
        private AddExpensesToReportParameters _addExpensesToReportParameters;
        private List<SummarizedExpense> _reportExpenses;
        private ObservableCollection<SelectableExpense> _availableExpenses;
        private ObservableCollection<SelectableExpense> _selectedExpenses;
        private bool _onlyHasPendingExpenses;
        /// <summary>
        /// Guards AddExpensesToReport against running twice. It is cleared when a run starts and
        /// set again only by OnAppearing.
        /// </summary>
        private bool _canAddExpenses;
        private bool _selectAllChecked;
        private SelectableExpense _selectedExpenseData;
        private ICommand _SelectAllExpensesCommand;
        private ICommand _addExpensesToReportCommand;

        #endregion

        #region Properties

        public List<SummarizedExpense> ReportExpenses
        {
            get
            {
                return _reportExpenses;
            }
            set
            {
                if (Equals(ReportExpenses, value))
                {
                    return;
                }

                _reportExpenses = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<SelectableExpense> AvailableExpenses
        {
            get
            {
                return _availableExpenses;
            }
            set
            {
                if (Equals(AvailableExpenses, value))
                {
                    return;
                }

                _availableExpenses = value;
                // EmptyItemExpenses is computed from this collection, so its change is raised
                // together with the collection's own.
                OnPropertyChanged(nameof(EmptyItemExpenses));
                OnPropertyChanged();
            }
        }

        public ObservableCollection<SelectableExpense> SelectedExpenses
        {
            get
            {
                return _selectedExpenses;
            }
            set
            {
                if (Equals(SelectedExpenses, value))
                {
                    return;
                }

                _selectedExpenses = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when the collection is null or has no items. It is raised only when
        /// AvailableExpenses is assigned and at the end of LoadData, not when single items change.
        /// </summary>
        public bool EmptyItemExpenses
        {
            get
            {
                return AvailableExpenses == null || !AvailableExpenses.Any();
            }
        }

        public bool OnlyHasPendingExpenses
        {
            get
            {
                return _onlyHasPendingExpenses;
            }
            set
            {
                if (_onlyHasPendingExpenses == value)
                {
                    return;
                }

                _onlyHasPendingExpenses = value;
                OnPropertyChanged();
            }
        }

        public bool CanAddExpenses
        {
            get
            {
                return _canAddExpenses;
            }
            set
            {
                if (_canAddExpenses == value)
                {
                    return;
                }

                _canAddExpenses = value;
                OnPropertyChanged();
            }
        }

        public bool SelectAllChecked
        {
            get
            {
                return _selectAllChecked;
            }
            set
            {
                if (_selectAllChecked == value)
                {
                    return;
                }

                _selectAllChecked = value;
                OnPropertyChanged();
            }
        }

        public SelectableExpense SelectedExpenseData
        {
            get
            {
                return _selectedExpenseData;
            }

            // A set flips Checked on the given item and raises the change. The item is not stored,
            // so the getter keeps returning the field's starting null. A null value equals that
            // field and leaves everything untouched.
            set
            {
                if (_selectedExpenseData != value)
                {
                    value.Checked = !value.Checked;
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when the parameters carry a StartPeriod later than 1900-01-01, the same test
        /// LoadData uses for the start filter; EndPeriod plays no part here.
        /// </summary>
        public bool HasPeriods
        {
            get
            {
                if (_addExpensesToReportParameters != null)
                {
                    if (_addExpensesToReportParameters.StartPeriod != null)
                    {
                        return _addExpensesToReportParameters.StartPeriod.Value > new DateTime(1900, 1, 1);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Selects all the expenses on the list
        /// </summary>
        public ICommand SelectAllExpensesCommand
        {
            get
            {
                return _SelectAllExpensesCommand;
            }
            set
            {
                if (Equals(_SelectAllExpensesCommand, value))
                {
                    return;
                }

                _SelectAllExpensesCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Add expenses to report command
        /// </summary>
        public ICommand AddExpensesToReportCommand
        {
            get
            {
                return _addExpensesToReportCommand;
            }
            set
            {
                if (Equals(_addExpensesToReportCommand, value))
                {
                    return;
                }

                _addExpensesToReportCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Both collections start empty so bindings and EmptyItemExpenses have a value before
        /// LoadData runs.
        /// </summary>
        public AddExpensesToReportViewModel(
            IExpenseRepository expenseRepository,
            IMileageExpenseRepository mileageExpenseRepository,
            IProfileManager profileManager,
            ISynchronizer syncronizer,
            IReportManager reportManager,
            IReportRepository reportRepository,
            IReportService reportService,
            ICategoryManager categoryManager,
            IConnectivityManager connectivityManager,
            IPaymentTypeManager paymentTypeManager,
            IExpenseManager expenseManager,
            IMileageManager mileageManager) : base(profileManager)
        {
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _synchronizer = syncronizer;
            _reportManager = reportManager;
            _reportRepository = reportRepository;
            _reportService = reportService;
            _categoryManager = categoryManager;
            _connectivityManager = connectivityManager;
            _paymentTypeManager = paymentTypeManager;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;
            AvailableExpenses =
                new ObservableCollection<SelectableExpense>();
            SelectedExpenses = new ObservableCollection<SelectableExpense>();

            SelectAllExpensesCommand = new Command(SelectAllExpenses);
            AddExpensesToReportCommand = new Command(AddExpensesToReport);
        }

        #endregion

        #region Private methods

        private async void AddExpensesToReport()
        {
            // With no network this only shows a toast and leaves CanAddExpenses as it was, so the
            // user can press again later.
            if (!_connectivityManager.IsNetworkAvailable)
            {
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
                return;
            }

            if (!CanAddExpenses)
            {
                return;
            }

            // From here CanAddExpenses stays false until the next OnAppearing, so a second press
            // while the service call is awaited does nothing.
            CanAddExpenses = false;

            // selectedExpenses holds every ticked row's item. addedExpenses keeps only those the
            // ExpensesData list does not already Contain, so pre-ticked items matched by Contains
            // are not added twice.
            var selectedExpenses = AvailableExpenses.Where(x => x.Checked).Select(x => x.Expense).ToList();
            var addedExpenses = selectedExpenses.Where(x => !_addExpensesToReportParameters.ExpensesData.Contains(x)).ToList();
            var externalIdsToAdd = new List<string>();

            // Plain expenses are handled before mileage entries. The exact type test means a
            // subclass of either type falls into neither loop.
            foreach (var summarizedExpense in addedExpenses.Where(x => x.SummarizedExpense.GetType() == typeof(DTO.Expense)))
            {
                _addExpensesToReportParameters.ExpensesData.Add(summarizedExpense);

                // For an existing report the item is tied to it at once: ReportId is set, its
                // ExternalId is queued for the service call, and the repository update runs inside
                // a context from the synchronizer that is disposed right after the update.
                if (!_addExpensesToReportParameters.IsNewReport)
                {
                    summarizedExpense.SummarizedExpense.ReportId = _addExpensesToReportParameters.ReportData.ReportIdentifier;
                    externalIdsToAdd.Add(summarizedExpense.SummarizedExpense.ExternalId);

                    using (var synchronizationContext = _synchronizer.CreateNoSynchronizationContext())
                    {
                        _expenseRepository.Update((DTO.Expense)summarizedExpense.SummarizedExpense);
                    }
                }
            }

            if (_addExpensesToReportParameters.IsNewReport)
            {
                // For a new report nothing is saved; instead entries the user unticked are
                // dropped. Only entries whose ExternalId appears in the visible list are
                // candidates, so items in ExpensesData that are not shown here are kept. Example:
                // ExpensesData holds A, not listed, and B, listed but now unticked, while C is
                // ticked; after both passes ExpensesData holds A and C.
                var toDelete = _addExpensesToReportParameters.ExpensesData.Where(x => !selectedExpenses.Contains(x) && AvailableExpenses.Any(a => a.Expense.SummarizedExpense.ExternalId == x.SummarizedExpense.ExternalId)).ToList();
                foreach (var itemToDelete in toDelete.Where(x => x.SummarizedExpense.GetType() == typeof(DTO.Expense)))
                {
                    _addExpensesToReportParameters.ExpensesData.Remove(itemToDelete);
                }
            }

            foreach (var summarizedExpense in addedExpenses.Where(x => x.SummarizedExpense.GetType() == typeof(DTO.Mileage)))
            {
                _addExpensesToReportParameters.ExpensesData.Add(summarizedExpense);

                if (!_addExpensesToReportParameters.IsNewReport)
                {
                    summarizedExpense.SummarizedExpense.ReportId = _addExpensesToReportParameters.ReportData.ReportIdentifier;
                    externalIdsToAdd.Add(summarizedExpense.SummarizedExpense.ExternalId);

                    using (var synchronizationContext = _synchronizer.CreateNoSynchronizationContext())
                    {
                        _mileageExpenseRepository.Update((DTO.Mileage)summarizedExpense.SummarizedExpense);
                    }
                }
            }

            if (_addExpensesToReportParameters.IsNewReport)
            {
                // Recomputed after the mileage additions so it sees them. Newly added entries are
                // ticked and are therefore not removed.
                var toDelete = _addExpensesToReportParameters.ExpensesData.Where(x => !selectedExpenses.Contains(x) && AvailableExpenses.Any(a => a.Expense.SummarizedExpense.ExternalId == x.SummarizedExpense.ExternalId)).ToList();
                foreach (var itemToDelete in toDelete.Where(x => x.SummarizedExpense.GetType() == typeof(DTO.Mileage)))
                {
                    _addExpensesToReportParameters.ExpensesData.Remove(itemToDelete);
                }
            }

            // ShowClockReport receives the report identifier only for an existing report that got
            // at least one new item.
            if (!_addExpensesToReportParameters.IsNewReport && addedExpenses != null && addedExpenses.Any())
            {
                _reportManager.ShowClockReport(_addExpensesToReportParameters.ReportData.ReportIdentifier);
            }

            // externalIdsToAdd is filled only for an existing report, so a new report never
            // reaches the service call. The local report is found by an ExternalId equal to the
            // report identifier; if none matches, the method goes straight to popping the page.
            if (externalIdsToAdd.Any())
            {
                var report = _reportRepository.FirstOrDefault(i => i.ExternalId == _addExpensesToReportParameters.ReportData.ReportIdentifier);
                if (report != null)
                {
                    report.ExpensesToAdd = externalIdsToAdd;
                    // All queued IDs go to the service in one call through the report's
                    // ExpensesToAdd.
                    var result = await _reportService.PutAddExpenses<PostReportResponse>(report);

                    // Success path, where the service returned data that allows the update. IDs in
                    // ExpensesNotAddedByRule are looked up in both the expense and the mileage
                    // repositories and passed to RemoveExpensesFromReport. The report is then
                    // saved locally, and the toast shows how many were refused: 2 refused out of 5
                    // sent gives a count of 2.
                    if (result != null && result.Succeeded && result.Data != null && result.Data.CanUpdateInRecoveredReport)
                    {
                        var lstExpensesNotAddedByRule = result.Data.ExpensesNotAddedByRule.ToList();

                        var expensesNotAdded = _expenseRepository.Select(x => lstExpensesNotAddedByRule.Contains(x.ExternalId)).Cast<SummarizedExpense>().ToList();
                        var mileageNotAdded = _mileageExpenseRepository.Select(x => lstExpensesNotAddedByRule.Contains(x.ExternalId)).Cast<SummarizedExpense>().ToList();
                        var allNotAdded = expensesNotAdded.Concat(mileageNotAdded);

                        _reportManager.RemoveExpensesFromReport(allNotAdded);

                        using (var synchronizationContext = _synchronizer.CreateNoSynchronizationContext())
                        {
                            _reportRepository.Update(report);
                        }

                        if (lstExpensesNotAddedByRule.Any())
                        {
                            Toast(string.Format(LiteralsHelper.GetLiteral("ReportPage_ExpensesNoAdded"), lstExpensesNotAddedByRule.Count));
                        }
                    }
                    else
                    {
                        // Any other outcome, including a null result, passes every newly added
                        // item to RemoveExpensesFromReport. The toast shows the service's
                        // CustomMessage when there is one, otherwise a generic message.
                        _reportManager.RemoveExpensesFromReport(addedExpenses.Select(x => x.SummarizedExpense));

                        if (result?.Data != null && !string.IsNullOrEmpty(result.Data.CustomMessage))
                        {
                            Toast(result.Data.CustomMessage);
                        }
                        else
                        {
                            Toast(LiteralsHelper.GetLiteral("ReportPage_GenericExpensesNoAdded"));
                        }
                    }
                }
            }

            // Reached on every path past the two guards, whether or not the service call ran or
            // succeeded.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The header flag is flipped first and then copied to every row, so single ticks are
        /// overwritten. With 3 of 5 rows ticked and the flag false, one press ticks all 5 and the
        /// next press unticks all 5.
        /// </summary>
        private void SelectAllExpenses()
        {
            SelectAllChecked = !SelectAllChecked;

            foreach (var availableExpense in AvailableExpenses)
            {
                availableExpense.Checked = SelectAllChecked;
            }
        }

        #endregion

        #region Interface implementations

        /// <summary>
        /// A null argument is ignored and keeps any earlier parameters.
        /// </summary>
        public void Initialize(AddExpensesToReportParameters parameters)
        {
            if (parameters != null)
            {
                _addExpensesToReportParameters = parameters;
            }
        }

        #endregion

        #region Infrastructure

        /// <summary>
        /// LoadData rebuilds the list on every appearance, so ticks not applied through the add
        /// command are reset from ExpensesData. Adding is allowed again only after the list is
        /// loaded.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
            CanAddExpenses = true;
        }

        private void LoadData()
        {
            // The active profile's IdMaster scopes the mileage query; the expense query takes no
            // profile argument.
            var profile = _profileManager.GetActiveProfile();

            var reportExpensesReady = _expenseManager.GetExpensesReadyWithoutReport().Cast<SummarizedExpense>();
            var reportMileageReady = _mileageManager.GetMileageReadyWithoutReport(profile.IdMaster).Cast<SummarizedExpense>();

            var expensesMergedReady = reportExpensesReady.Concat(reportMileageReady);

            // En caso de que se desde el agregar gastos a un período de tiempo específico, filtro por las fechas seleccionadas.
            if (_addExpensesToReportParameters.StartPeriod != null)
            {
                // A bound at or before 1900-01-01 counts as no bound. Both filters are inclusive
                // and use the bound's .Date, which drops its time of day; the item's Date is
                // compared as stored.
                if (_addExpensesToReportParameters.StartPeriod.Value > new DateTime(1900, 1, 1))
                {
                    expensesMergedReady = expensesMergedReady.Where(i =>
                        i.Date >= _addExpensesToReportParameters.StartPeriod.Value.Date);
                }
            }

            if (_addExpensesToReportParameters.EndPeriod != null)
            {
                if (_addExpensesToReportParameters.EndPeriod.Value > new DateTime(1900, 1, 1))
                {
                    expensesMergedReady = expensesMergedReady.Where(i =>
                        i.Date <= _addExpensesToReportParameters.EndPeriod.Value.Date);
                }
            }

            // Sorted by State ascending, then newest first within each state.
            expensesMergedReady = expensesMergedReady.OrderBy(x => x.State).ThenByDescending(y => y.Date);

            var expenses = new Collection<SelectableExpense>();

            // Categories are turned into a list because they are searched for every row and also
            // passed to GetParentCategory.
            var categories = _categoryManager.GetCurrentUserAllCategories().ToList();
            var payments = _paymentTypeManager.GetCurrentUserAllPaymentTypes();
            foreach (var summarizedExpense in expensesMergedReady)
            {
                var expenseCategory = categories.FirstOrDefault(x => x.Id == summarizedExpense.CategoryId);
                var expensePaymentType = payments.FirstOrDefault(i => i.Id == summarizedExpense.PaymentTypeId);
                // A row is pre-ticked when ExpensesData already holds an entry with the same
                // ExternalId. The double-line category flag is forced to false for items in the
                // ReadyWithoutExpensePhoto state. A missing category gives a null
                // SubCategoryMenuItem.
                expenses.Add(new SelectableExpense
                {
                    Checked = _addExpensesToReportParameters.ExpensesData.Any(x => x.SummarizedExpense.ExternalId == summarizedExpense.ExternalId),
                    Expense = new MenuItemSummarizedExpense
                    {
                        SummarizedExpense = summarizedExpense,
                        ShowDoubleLineCategory = summarizedExpense.State != ExpenseStateEnum.ReadyWithoutExpensePhoto ? _categoryManager.ShouldShowDoubleLineCategory(expenseCategory) : false,
                        ParentCategoryMenuItem = _categoryManager.GetParentCategory(categories, expenseCategory)
                            ?.Name,
                        SubCategoryMenuItem = expenseCategory?.Name,
                        PaymentType = expensePaymentType
                    }
                });
            }

            AvailableExpenses = new ObservableCollection<SelectableExpense>(expenses);
            // OnlyHasPendingExpenses is true only when nothing is ready to add but pending
            // expenses exist.
            if (!expenses.Any())
            {
                OnlyHasPendingExpenses = _expenseManager.GetPendingExpenses().Any();
            }
            else
            {
                OnlyHasPendingExpenses = false;
            }

            // EmptyItemExpenses was already raised by the AvailableExpenses setter. HasPeriods has
            // no setter and depends only on the parameters, so its change is raised here once the
            // list is built.
            OnPropertyChanged(nameof(EmptyItemExpenses));
            OnPropertyChanged(nameof(HasPeriods));

            IsFirstTime = false;
        }

        #endregion
    }
}
