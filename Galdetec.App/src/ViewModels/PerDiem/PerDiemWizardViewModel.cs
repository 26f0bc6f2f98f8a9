/*
 * Drives a two-step wizard that creates or edits a per diem expense. On activation it loads
 * policies, reports and categories. It then either seeds a new expense with defaults or restores
 * an existing one's policy, destination, dates, times and report. Step one collects the name,
 * policy, destination, date range, category, dynamic fields and notes. Moving forward validates
 * them and, when any calendar input has changed, fetches policy rules, the destination currency
 * and per-day item definitions from the per diem manager. Step two lets the user pick a day and
 * toggle its items or exclude the whole day, recomputing totals with first- and last-day
 * percentages; saving copies everything onto the expense, persists it and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Exceptions;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using AppEnumLegacy = Galdetec.App.Enum;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Style = Xamarin.Forms.Style;

namespace Galdetec.App.ViewModels.PerDiem
{
    /// <summary>
    /// Step-one state lives in bindable properties, while step-two state lives in the private
    /// fields _perdiemDays, _perdiemItems and _selectedDate. Those fields only hold meaningful data
    /// after CheckGoNextSteps has run InicializationsForStepTwo.
    /// </summary>
    public class PerDiemWizardViewModel : BaseExpenseViewModel, IParametizableViewModel<ExpenseParameters>
    {
        #region Readonly globals variables

        private readonly IPerDiemManager _perDiemManager;
        private readonly IPerDiemPolicyRepository _policyRepository;
        private readonly IPerDiemPolicyDestinationRepository _destinationRepository;
        private readonly ICurrencyManager _currencyManager;
        /// <summary>
        /// Placeholder text for the destination picker. SelectedDestinationChanged and
        /// ValidateFirstStep compare against it to treat the destination as not chosen.
        /// LoadEmptyDestinations reads the same literal key, so the two strings match.
        /// </summary>
        private readonly string _selectOneDestination = LiteralsHelper.GetLiteral("PerDiemMastersInfoPage_SelectDestination");
        /// <summary>
        /// Base text for TotalLabelPerDiemDays; RefreshAmounts appends the applied first- or
        /// last-day percentage to it in parentheses.
        /// </summary>
        private readonly string _totalLabel = LiteralsHelper.GetLiteral("GaldetecCommon_TotalUppercase");

        #endregion

        #region PerDiem Modal Variables

        /// <summary>
        /// Set to a create or an edit literal by LoadPerDiemData, depending on whether the expense
        /// already carries a per diem.
        /// </summary>
        public string PerDiemPageTitle
        {
            get => _wizardPerDiemPageTitle;
            set
            {
                if (string.Equals(_wizardPerDiemPageTitle, value, StringComparison.Ordinal))
                    return;
                _wizardPerDiemPageTitle = value;
                OnPropertyChanged(nameof(PerDiemPageTitle));
            }
        }
        private string _wizardPerDiemPageTitle;

        // Collection to manage the disabled dates
        public ObservableCollection<DateTime> DisabledDates
        {
            get => _disabledDates;
            set
            {
                if (Equals(DisabledDates, value))
                    return;
                _disabledDates = value;
                OnPropertyChanged(nameof(DisabledDates));
            }
        }
        /// <summary>
        /// Holds each day in the range that currently has no chosen items. ExcludeAllDay,
        /// AddOrRemovePerDiemItem and LoadPerDiemItems keep it in step with _perdiemItems, and
        /// InicializationsForStepTwo clears it whenever the calendar is rebuilt.
        /// </summary>
        private ObservableCollection<DateTime> _disabledDates = new ObservableCollection<DateTime>();

        /// <summary>
        /// Rows for the selected day's item definitions. The collection stays null until
        /// InicializationsForStepTwo creates it, and RefreshPerDiemItemsView does nothing while it
        /// is null.
        /// </summary>
        public ObservableCollection<PerDiemItemParameters> PerDiemItemListView
        {
            get => _perDiemItemListView;
            set
            {
                if (Equals(PerDiemItemListView, value))
                    return;
                _perDiemItemListView = value;
                OnPropertyChanged(nameof(PerDiemItemListView));
            }
        }
        private ObservableCollection<PerDiemItemParameters> _perDiemItemListView;

        /// <summary>
        /// True when the selected day has no chosen items; recomputed from _perdiemItems by
        /// RefreshPerDiemItemsView and AddOrRemovePerDiemItem.
        /// </summary>
        public bool AllDayExcluded
        {
            get => _allDayExcluded;
            set
            {
                if (_allDayExcluded == value)
                    return;
                _allDayExcluded = value;
                OnPropertyChanged(nameof(AllDayExcluded));
            }
        }
        private bool _allDayExcluded;

        /// <summary>
        /// True only when the selected day is the first or last date and a matching percentage rule
        /// exists; set in RefreshAmounts.
        /// </summary>
        public bool ModalPercentageImageVisible
        {
            get => _modalPercentageImageVisible;
            set
            {
                if (_modalPercentageImageVisible == value)
                    return;
                _modalPercentageImageVisible = value;
                OnPropertyChanged(nameof(ModalPercentageImageVisible));
            }
        }
        private bool _modalPercentageImageVisible;

        /// <summary>
        /// Formatted total for the selected day only, after any first- or last-day percentage is
        /// applied.
        /// </summary>
        public string TotalAmount
        {
            get => _totalAmount;
            set
            {
                if (string.Equals(_totalAmount, value, StringComparison.Ordinal))
                    return;
                _totalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
        }
        private string _totalAmount;

        /// <summary>
        /// Formatted total over the whole date range; its decimal counterpart
        /// _totalToReimburseDecimal is what SaveData stores as the expense amount.
        /// </summary>
        public string TotalToReimburse
        {
            get => _totalToReimburse;
            set
            {
                if (string.Equals(_totalToReimburse, value, StringComparison.Ordinal))
                    return;
                _totalToReimburse = value;
                OnPropertyChanged(nameof(TotalToReimburse));
            }
        }
        private string _totalToReimburse;

        /// <summary>
        /// Inclusive day count followed by a localized days word, written by CheckGoNextSteps.
        /// </summary>
        public string TotalPerDiemDays
        {
            get => _totalPerDiemDays;
            set
            {
                if (string.Equals(_totalPerDiemDays, value, StringComparison.Ordinal))
                    return;
                _totalPerDiemDays = value;
                OnPropertyChanged(nameof(TotalPerDiemDays));
            }
        }
        private string _totalPerDiemDays;

        public string TotalLabelPerDiemDays
        {
            get => _totalLabelPerDiemDays;
            set
            {
                if (string.Equals(_totalLabelPerDiemDays, value, StringComparison.Ordinal))
                    return;
                _totalLabelPerDiemDays = value;
                OnPropertyChanged(nameof(TotalLabelPerDiemDays));
            }
        }
        private string _totalLabelPerDiemDays;

        /// <summary>
        /// Heading that names the selected day in the current culture's short date format.
        /// </summary>
        public string ExpensesIncluded
        {
            get => _expensesIncluded;
            set
            {
                if (string.Equals(_expensesIncluded, value, StringComparison.Ordinal))
                    return;
                _expensesIncluded = value;
                OnPropertyChanged(nameof(ExpensesIncluded));
            }
        }
        private string _expensesIncluded;

        public ICommand DateChosenCommand
        {
            get => _dateChosenCommand;
            set
            {
                if (Equals(_dateChosenCommand, value))
                    return;
                _dateChosenCommand = value;
                OnPropertyChanged(nameof(DateChosenCommand));
            }
        }
        private ICommand _dateChosenCommand;

        public ICommand ItemTappedCommand
        {
            get => _itemTappedCommand;
            set
            {
                if (Equals(_itemTappedCommand, value))
                    return;
                _itemTappedCommand = value;
                OnPropertyChanged(nameof(ItemTappedCommand));
            }
        }
        private ICommand _itemTappedCommand;

        public ICommand ExcludeAllDayCommand
        {
            get => _excludeAllDayCommand;
            set
            {
                if (Equals(_excludeAllDayCommand, value))
                    return;
                _excludeAllDayCommand = value;
                OnPropertyChanged(nameof(ExcludeAllDayCommand));
            }
        }
        private ICommand _excludeAllDayCommand;

        public ICommand ShowModalPercentageReductionCommand
        {
            get => _showModalPercentageReductionCommand;
            set
            {
                if (Equals(_showModalPercentageReductionCommand, value))
                    return;
                _showModalPercentageReductionCommand = value;
                OnPropertyChanged(nameof(ShowModalPercentageReductionCommand));
            }
        }
        private ICommand _showModalPercentageReductionCommand;

        public ICommand DeletePerDiemCommand
        {
            get => _deletePerDiemCommand;
            set
            {
                if (Equals(_deletePerDiemCommand, value))
                    return;
                _deletePerDiemCommand = value;
                OnPropertyChanged(nameof(DeletePerDiemCommand));
            }
        }
        private ICommand _deletePerDiemCommand;

        /// <summary>
        /// The name entered here is stored in ExpenseData.Provider, which ValidateFirstStep
        /// requires, hence the asterisk.
        /// </summary>
        public string LabelPerDiemName => LiteralsHelper.GetLiteral("PerDiemMastersInfoPage_PerDiemName") + " *";

        /// <summary>
        /// Raised by ValidateFirstStep when the name is blank and cleared by
        /// ResetPerDiemValidationVariables.
        /// </summary>
        public bool PerDiemNameEmptyRequired
        {
            get => _perDiemNameEmptyRequired;
            set
            {
                if (_perDiemNameEmptyRequired == value)
                    return;
                _perDiemNameEmptyRequired = value;
                OnPropertyChanged(nameof(PerDiemNameEmptyRequired));
            }
        }
        private bool _perDiemNameEmptyRequired;

        // Title name Policy
        public string PolicyTitle => LiteralsHelper.GetLiteral("PerDiemMastersInfoPage_PolicyTitle");

        public ObservableCollection<ExtendedPickerModel> PolicyItems
        {
            get => _policyElements;
            set
            {
                if (Equals(PolicyItems, value))
                    return;
                _policyElements = value;
                OnPropertyChanged(nameof(PolicyItems));
            }
        }
        private ObservableCollection<ExtendedPickerModel> _policyElements;

        public string SelectedPolicy
        {
            get => _selectedPolicy;
            set
            {
                if (string.Equals(_selectedPolicy, value, StringComparison.Ordinal))
                    return;
                // Unlike the plain setters, this one does not write the backing field itself.
                // SelectedPolicyChanged writes it and also swaps the destination list and resets
                // the destination to its placeholder.
                SelectedPolicyChanged(value);
                OnPropertyChanged(nameof(SelectedPolicy));
            }
        }
        private string _selectedPolicy;

        /// <summary>
        /// Read by ValidateFirstStep. LoadPolicies sets it true when a picker is shown, and
        /// SelectedPolicyChanged recalculates it when a known policy is picked.
        /// </summary>
        public bool IsEmptySelectedPolicy
        {
            get => _isEmptySelectedPolicy;
            set
            {
                if (_isEmptySelectedPolicy == value)
                    return;
                _isEmptySelectedPolicy = value;
                OnPropertyChanged(nameof(IsEmptySelectedPolicy));
            }
        }
        private bool _isEmptySelectedPolicy;

        public bool PolicyEmptyRequired
        {
            get => _policyEmptyRequired;
            set
            {
                if (_policyEmptyRequired == value)
                    return;
                _policyEmptyRequired = value;
                OnPropertyChanged(nameof(PolicyEmptyRequired));
            }
        }
        private bool _policyEmptyRequired;

        // Selected Policy in DTO format
        public PerDiemPolicy SelectedDTOPolicy
        {
            get => _selectedDTOPolicy;
            set
            {
                if (Equals(_selectedDTOPolicy, value))
                    return;
                _selectedDTOPolicy = value;
                OnPropertyChanged(nameof(SelectedDTOPolicy));
            }
        }
        private PerDiemPolicy _selectedDTOPolicy;

        // DTO elements in DTO format
        public IEnumerable<PerDiemPolicy> Policies
        {
            get => _policies;
            set
            {
                if (Equals(Policies, value))
                    return;
                _policies = value;
                OnPropertyChanged(nameof(Policies));
            }
        }
        private IEnumerable<PerDiemPolicy> _policies;

        public IPerDiemPolicyRepository PolicyRepository => _policyRepository;

        /// <summary>
        /// False when the user has exactly one policy, which LoadPolicies then selects
        /// automatically.
        /// </summary>
        public bool PolicyVisible
        {
            get => _isPolicyVisible;
            set
            {
                if (_isPolicyVisible == value)
                    return;
                _isPolicyVisible = value;
                OnPropertyChanged(nameof(PolicyVisible));
            }
        }
        private bool _isPolicyVisible;

        // Label name Destination
        public string DestinationTitle => LiteralsHelper.GetLiteral("PerDiemMastersInfoPage_DestinationTitle");

        public ObservableCollection<ExtendedPickerModel> DestinationElements
        {
            get => _destinationElements;
            set
            {
                if (Equals(DestinationElements, value))
                    return;
                _destinationElements = value;
                OnPropertyChanged(nameof(DestinationElements));
            }
        }
        private ObservableCollection<ExtendedPickerModel> _destinationElements = new ObservableCollection<ExtendedPickerModel>();

        public string SelectedDestination
        {
            get => _selectedDestination;
            set
            {
                if (string.Equals(_selectedDestination, value, StringComparison.Ordinal))
                    return;
                // The field assignment and the DTO lookup happen in SelectedDestinationChanged;
                // assigning the placeholder here marks the destination empty and required.
                SelectedDestinationChanged(value);
                OnPropertyChanged(nameof(SelectedDestination));
            }
        }
        private string _selectedDestination;

        public bool IsEmptySelectedDestination
        {
            get => _isEmptySelectedDestination;
            set
            {
                if (_isEmptySelectedDestination == value)
                    return;
                _isEmptySelectedDestination = value;
                OnPropertyChanged(nameof(IsEmptySelectedDestination));
            }
        }
        private bool _isEmptySelectedDestination;

        public bool DestinationEmptyRequired
        {
            get => _destinationEmptyRequired;
            set
            {
                if (_destinationEmptyRequired == value)
                    return;
                _destinationEmptyRequired = value;
                OnPropertyChanged(nameof(DestinationEmptyRequired));
            }
        }
        private bool _destinationEmptyRequired;

        /// <summary>
        /// Set true when a known policy is chosen. It is then set to CanEdit each time the
        /// destination value actually changes, so the picker follows the edit permission.
        /// </summary>
        public bool DestinationIsEnabled
        {
            get => _isDestinationIsEnabled;
            set
            {
                if (_isDestinationIsEnabled == value)
                    return;
                _isDestinationIsEnabled = value;
                OnPropertyChanged(nameof(DestinationIsEnabled));
            }
        }
        private bool _isDestinationIsEnabled;

        // Selected Destination in DTO format
        public PerDiemPolicyDestination SelectedDTODestination
        {
            get => _selectedDTODestination;
            set
            {
                if (Equals(_selectedDTODestination, value))
                    return;
                _selectedDTODestination = value;
                OnPropertyChanged(nameof(SelectedDTODestination));
            }
        }
        private PerDiemPolicyDestination _selectedDTODestination;

        // DTO elements in DTO format
        public IEnumerable<PerDiemPolicyDestination> Destinations
        {
            get => _destinations;
            set
            {
                if (Equals(Destinations, value))
                    return;
                _destinations = value;
                OnPropertyChanged(nameof(Destinations));
            }
        }
        private IEnumerable<PerDiemPolicyDestination> _destinations;

        public IPerDiemPolicyDestinationRepository DestinationRepository => _destinationRepository;

        /// <summary>
        /// Raised by ValidateFirstStep for an unset start date and by DatesAreValid for a bad order
        /// or span.
        /// </summary>
        public bool StartDateEmptyRequired
        {
            get => _startDateEmptyRequired;
            set
            {
                if (_startDateEmptyRequired == value)
                    return;
                _startDateEmptyRequired = value;
                OnPropertyChanged(nameof(StartDateEmptyRequired));
            }
        }
        private bool _startDateEmptyRequired;

        public DateTime StartDateValue
        {
            get => _startDateValue;
            set
            {
                if (DateTime.Equals(_startDateValue, value))
                    return;

                // StartDateValueChanged may reject the new date and keep a fallback instead. The
                // change notification still fires, so the view shows whichever value was kept.
                StartDateValueChanged(value);
                OnPropertyChanged(nameof(StartDateValue));
            }
        }

        private DateTime _startDateValue;

        // Last visited date time value for start date
        private DateTime _previousStartDate = DateTime.MinValue;

        /// <summary>
        /// Combined with StartDateValue when saving. It also selects which policy rules are fetched
        /// and which items are enabled on the first day.
        /// </summary>
        public TimeSpan StartTimeValue
        {
            get => _startTimeValue;
            set
            {
                if (TimeSpan.Equals(_startTimeValue, value))
                    return;
                _startTimeValue = value;
                OnPropertyChanged(nameof(StartTimeValue));
            }
        }

        private TimeSpan _startTimeValue;

        // Last visited time span value for start time
        private TimeSpan _previousStartTime = TimeSpan.MinValue;

        public bool EndDateEmptyRequired
        {
            get => _endDateEmptyRequired;
            set
            {
                if (_endDateEmptyRequired == value)
                    return;
                _endDateEmptyRequired = value;
                OnPropertyChanged(nameof(EndDateEmptyRequired));
            }
        }
        private bool _endDateEmptyRequired;

        /// <summary>
        /// Stored exactly as given; only the start date goes through the report-period check.
        /// </summary>
        public DateTime EndDateValue
        {
            get => _endDateValue;
            set
            {
                if (DateTime.Equals(_endDateValue, value))
                    return;
                _endDateValue = value;
                OnPropertyChanged(nameof(EndDateValue));
            }
        }

        private DateTime _endDateValue;

        // Last visited date time value for end date
        private DateTime _previousEndDate = DateTime.MinValue;

        /// <summary>
        /// Combined with EndDateValue when saving. It also selects which policy rules are fetched
        /// and which items are enabled on the last day.
        /// </summary>
        public TimeSpan EndTimeValue
        {
            get => _endTimeValue;
            set
            {
                if (TimeSpan.Equals(_endTimeValue, value))
                    return;
                _endTimeValue = value;
                OnPropertyChanged(nameof(EndTimeValue));
            }
        }

        private TimeSpan _endTimeValue;

        // Last visited time span value for end time
        private TimeSpan _previousEndTime = TimeSpan.MinValue;

        /// <summary>
        /// Evaluates to the day before today on every read.
        /// </summary>
        public DateTime MaximumDateValue => DateTime.Today.AddDays(-1);

        /// <summary>
        /// An asterisk is appended when the profile requires notes, matching the notes check in
        /// ValidateFirstStep.
        /// </summary>
        public string LabelComments => LiteralsHelper.GetLiteral("ManualExpensePage_Coment") + (UserProfile.NotesRequired ? " *" : string.Empty);

        public bool CommentsEmptyRequired
        {
            get => _commentsEmptyRequired;
            set
            {
                if (_commentsEmptyRequired == value)
                    return;
                _commentsEmptyRequired = value;
                OnPropertyChanged(nameof(CommentsEmptyRequired));
            }
        }
        private bool _commentsEmptyRequired;

        public ICommand SaveCommand
        {
            get => _saveCommand;
            set
            {
                if (Equals(_saveCommand, value))
                    return;
                _saveCommand = value;
                OnPropertyChanged(nameof(SaveCommand));
            }
        }
        private ICommand _saveCommand;

        public ICommand GoNextCommand
        {
            get => _goNextCommand;
            set
            {
                if (Equals(_goNextCommand, value))
                    return;
                _goNextCommand = value;
                OnPropertyChanged(nameof(GoNextCommand));
            }
        }
        private ICommand _goNextCommand;

        public ICommand GoPrevCommand
        {
            get => _goPrevCommand;
            set
            {
                if (Equals(_goPrevCommand, value))
                    return;
                _goPrevCommand = value;
                OnPropertyChanged(nameof(GoPrevCommand));
            }
        }
        private ICommand _goPrevCommand;

        /// <summary>
        /// Both this and CanSave start true in the constructor, and nothing in this class changes
        /// them.
        /// </summary>
        public bool CanGoNext
        {
            get => _canGoNext;
            set
            {
                if (_canGoNext == value)
                    return;
                _canGoNext = value;
                OnPropertyChanged(nameof(CanGoNext));
            }
        }
        private bool _canGoNext;

        public bool CanSave
        {
            get => _canSave;
            set
            {
                if (_canSave == value)
                    return;
                _canSave = value;
                OnPropertyChanged(nameof(CanSave));
            }
        }
        private bool _canSave;

        /// <summary>
        /// User id passed to the per diem manager. It is the id from the parameters when IsReview
        /// holds and that id is positive, otherwise 0. Example: opening another user's expense with
        /// id 42 gives 42, and the user's own expense gives 0.
        /// </summary>
        private int _userId => IsReview && ExpenseParameters?.UserId > 0 ? ExpenseParameters.UserId : 0;

        #endregion

        #region Local Wizard Variables

        // All the perdiem already calculated
        private List<PerdiemDay> _perdiemDays;

        // All the perdiem items already selected by the user
        private List<PerDiemItem> _perdiemItems;

        /// <summary>
        /// Day currently shown in step two. DateChosen changes it, and it is reset to
        /// StartDateValue whenever the calendar is rebuilt.
        /// </summary>
        private DateTime _selectedDate;

        /// <summary>
        /// Currency of the chosen destination, loaded in InicializationsForStepTwo. FormatAmount
        /// reads its decimals and sign, so no amount can be formatted before step two is prepared.
        /// </summary>
        private DTO.Currency _currencyDestination;

        // To avoid the first step recalculation
        // In case the user modified any of the parameters the calendar calculations are recalculated again
        private bool _perdiemFirstStepModified;

        // To compare if the user changed any of the first step parameters
        private string _previousPolicy;

        /// <summary>
        /// Null until first recorded; CheckIfCalendarNeedRecalc treats null as unchanged.
        /// </summary>
        private string _previousDestination;

        // Policy Rules
        private IEnumerable<PerDiemPolicyRule> _policyRules;
        /// <summary>
        /// Rule percentages for the first and last day, where null means no rule. RefreshAmounts
        /// multiplies the day's sum by the value and divides by 100, so a value of 50 halves that
        /// day.
        /// </summary>
        private decimal? _firstDayRulePercentage;
        private decimal? _lastDayRulePercentage;

        // Amount
        private decimal _totalToReimburseDecimal;
        /// <summary>
        /// Inclusive count of days in the range, set by CheckGoNextSteps. RefreshAmounts adds all
        /// three partial sums only when this exceeds 1.
        /// </summary>
        private decimal _totalPerDiemDaysDecimal;

        #endregion

        /// <summary>
        /// Keeps the per diem, policy, destination and currency services and passes the rest to
        /// BaseExpenseViewModel, then wires every command. The Save and Delete commands await their
        /// work inside the handler.
        /// </summary>
        public PerDiemWizardViewModel(IProfileManager profileManager, IPerDiemManager perDiemManager,
            ICategoryManager categoryManager, IReportManager reportManager, IDynamicFieldManager dynamicFieldManager,
            IDynamicFieldViewModelFactory dynamicFieldViewModelFactory, IPerDiemPolicyRepository policyRepository,
            IPerDiemPolicyDestinationRepository destinationRepository, ICategoryRepository categoryRepository,
            IPaymentTypeRepository paymentTypeRepository, IReportRepository reportRepository, IReportToReviewRepository reportToReviewRepository,
            IReportToReviewManager reportToReviewManager, IProjectRepository projectRepository, IPaymentTypeManager paymentTypeManager,
            ICurrencyManager currencyManager, IExpenseManager expenseManager, IMileageManager mileageManager,
            IDynamicFieldValueManager dynamicFieldValueManager, IDynamicFieldViewModelManager dynamicFieldViewModelManager) : base(
            categoryRepository, paymentTypeRepository, reportRepository, reportToReviewRepository, dynamicFieldViewModelFactory,
            profileManager, reportManager, reportToReviewManager, projectRepository, categoryManager, dynamicFieldManager,
            paymentTypeManager, expenseManager, mileageManager, dynamicFieldValueManager, dynamicFieldViewModelManager)
        {
            _perDiemManager = perDiemManager;

            // Policy actions
            _policyRepository = policyRepository;

            // Region actions
            _destinationRepository = destinationRepository;

            // Currency
            _currencyManager = currencyManager;

            CanGoNext = true;
            CanSave = true;
            SaveCommand = new Command(async () => { await SaveData(); });
            // Command parameters are cast directly. The view must therefore pass an int step, a
            // DateTime, an int item id and a bool to these commands respectively.
            GoNextCommand = new Command(step => CheckGoNextSteps((int)step));
            GoPrevCommand = new Command(step => CheckGoPrevSteps((int)step));
            DateChosenCommand = new Command(date => DateChosen((DateTime)date));
            ItemTappedCommand = new Command(itemId => AddOrRemovePerDiemItem((int)itemId));
            ExcludeAllDayCommand = new Command(excluded => ExcludeAllDay((bool)excluded));
            ShowModalPercentageReductionCommand = new Command(() => ShowModalPercentageReduction());
            DeletePerDiemCommand = new Command(async () => await DeleteExpense());
        }

        #region Initializers

        /// <summary>
        /// Stores the navigation parameters; LoadFromParameters, LoadMasters, _userId and
        /// CanShowBin read them later.
        /// </summary>
        public void Initialize(ExpenseParameters parameters)
        {
            ExpenseParameters = parameters;
        }

        /// <summary>
        /// Masters must load first because LoadPerDiemData looks up Policies, Categories and
        /// Reports when choosing defaults or restoring saved values.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            LoadMasters();
            LoadPerDiemData();
        }

        /// <summary>
        /// Branches on whether ExpenseData already carries a per diem. If it does not, an empty one
        /// is built with defaults. Otherwise the saved selections are restored and recorded as the
        /// previous step-one values.
        /// </summary>
        private void LoadPerDiemData()
        {
            if (ExpenseData == null || ((Expense)ExpenseData).PerDiem == null)
            {
                // Creating new perdiem
                ExpenseData = new Expense { PerDiem = new PerDiemExpense { Items = new List<PerDiemItem>() } };
                PerDiemPageTitle = LiteralsHelper.GetLiteral("PerDiemWizardPage_CreatePerdiem");

                // The profile's default policy is selected only when it is among the loaded
                // policies; selecting it fills the destination picker.
                if (UserProfile.PerDiemDefaultPolicyId > 0 &&
                    Policies.Any(i => i.Id == UserProfile.PerDiemDefaultPolicyId))
                {
                    SelectedPolicy = Policies.First(i => i.Id == UserProfile.PerDiemDefaultPolicyId).Name;
                }

                ExpenseData.Date = DateTime.MinValue;
                // Start and end times both default to 07:00, so a trip that starts and ends on the
                // same day fails DatesAreValid until one of the times is changed.
                StartTimeValue = new TimeSpan(7, 0, 0);
                EndTimeValue = new TimeSpan(7, 0, 0);

                // A profile per diem category is selected by name when it is present in
                // Categories. Without one, dynamic fields are loaded for no category, passing null
                // and 0.
                if (UserProfile.PerDiemCategoryId > 0)
                {
                    if (Categories.Any(i => i.Id == UserProfile.PerDiemCategoryId))
                    {
                        SelectedCategoryStr = Categories.First(i => i.Id == UserProfile.PerDiemCategoryId).Name;
                    }
                }
                else
                {
                    // Load DynamicFields, if a category was not selected already
                    LoadDynamicFields(null, 0);
                }

                SetDefaultCategoryAndSubCategory();
            }
            else
            {
                // Editing existing perdiem
                PerDiemPageTitle = LiteralsHelper.GetLiteral("PerDiemWizardPage_EditPerdiem");

                // The policy is the one whose destinations include the saved destination id. It
                // must be set before the destination, because SelectedPolicyChanged replaces
                // Destinations and resets the destination to the placeholder; reversing the order
                // would drop the saved destination.
                if (((Expense)ExpenseData).PerDiem.PolicyDestinationId > 0)
                {
                    var destinationId = ((Expense)ExpenseData).PerDiem.PolicyDestinationId;
                    var policy = Policies.FirstOrDefault(
                        i => i.Destinations.Any(j => j.Id == destinationId));

                    // The chained assignments record the restored names as previous values so
                    // CheckIfCalendarNeedRecalc can detect later changes. A destination id that
                    // matches no policy yields empty strings.
                    _previousPolicy = SelectedPolicy = policy?.Name ?? string.Empty;
                    _previousDestination = SelectedDestination = policy?.Destinations.First(i => i.Id == destinationId)?.Name ?? string.Empty;
                }

                // The stored start and end are split into date and time-of-day parts. Each chained
                // assignment records the stored value itself as the previous value, even when the
                // StartDateValue setter keeps a fallback instead.
                _previousStartDate = StartDateValue = ((Expense)ExpenseData).PerDiem.StartDate.Date;
                _previousStartTime = StartTimeValue = ((Expense)ExpenseData).PerDiem.StartDate.TimeOfDay;
                _previousEndDate = EndDateValue = ((Expense)ExpenseData).PerDiem.EndDate.Date;
                _previousEndTime = EndTimeValue = ((Expense)ExpenseData).PerDiem.EndDate.TimeOfDay;

                // Load categories
                FillExpenseWithCategory();


                // The report is first matched by external id in the loaded list. If it is absent
                // but an id is set, the report is fetched directly, and a synchronized report is
                // made non-editable.
                var report = Reports.FirstOrDefault(i => i.ExternalId == ExpenseData.ReportId);
                if (report != null)
                {
                    SelectedReportStr = report.Name;
                }
                else if (ExpenseData.ReportId.HasValue)
                {
                    report = GetReportById(ExpenseData.ReportId.Value);
                    if (report != null)
                    {
                        SelectedReportStr = report.Name;
                        if (report.SyncState == Core.Synchronization.SynchronizationState.Synchronized)
                            IsReportEditable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Destinations are reset and policies loaded in every case. When IsReview is true, reports
        /// and categories are loaded for the parameters' report and user and the method returns
        /// early; otherwise the current user's lists are loaded.
        /// </summary>
        private void LoadMasters()
        {
            LoadEmptyDestinations();

            // Load all the data
            LoadPolicies();

            if (ExpenseParameters != null)
            {
                if (ExpenseParameters.IsReview != null)
                {
                    if (ExpenseParameters.IsReview.Value)
                    {
                        LoadReportsToReview(ExpenseParameters.ReportExternalId);
                        LoadCategoriesToReview(ExpenseParameters.UserId);
                        LoadSubCategoriesToReview(ExpenseParameters.UserId);
                        return;
                    }
                }
            }

            LoadReports();
            LoadCategories();
            LoadSubCategories();
        }

        /// <summary>
        /// With exactly one policy, that policy is selected, the picker is hidden and PolicyItems
        /// is left unfilled. With zero or several, the picker lists every policy with its id, name
        /// and hit count and is marked as having no selection.
        /// </summary>
        private void LoadPolicies()
        {
            Policies = new List<PerDiemPolicy>();
            Policies = _perDiemManager.GetPerDiemPolicies(_userId);
            if (Policies.Count() == 1)
            {
                SelectedPolicy = Policies.First().Name;
                PolicyVisible = false;
                return;
            }

            var tempPolicyItems = new ObservableCollection<ExtendedPickerModel>();
            Policies.ForEach(i => tempPolicyItems.Add(new ExtendedPickerModel(i.Id, i.Name, i.Hits)));

            PolicyItems = tempPolicyItems;
            PolicyVisible = true;
            IsEmptySelectedPolicy = true;
        }

        /// <summary>
        /// Empties the destination list and shows the placeholder before any policy is chosen.
        /// </summary>
        private void LoadEmptyDestinations()
        {
            Destinations = Enumerable.Empty<PerDiemPolicyDestination>();
            SelectedDestination = LiteralsHelper.GetLiteral("PerDiemMastersInfoPage_SelectDestination");
            // Assigning the placeholder above runs SelectedDestinationChanged, which raises both
            // flags; clearing them here lets the form open without the destination marked as
            // required.
            IsEmptySelectedDestination = DestinationEmptyRequired = false;
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Loads the expense by repository id, then attaches the per diem loaded separately by the
        /// expense's external id, and keeps that external id in ExpenseExternalId.
        /// </summary>
        protected override void LoadFromParameters()
        {
            if (ExpenseParameters != null)
            {
                // Without Include
                ExpenseData = _expenseManager.GetExpense(ExpenseParameters.RepositoryId);
                ((Expense)ExpenseData).PerDiem = _expenseManager.GetPerDiemExpenseByExternalId(ExpenseData.ExternalId);

                ExpenseExternalId = ExpenseData?.ExternalId;
            }

        }

        /// <summary>
        /// Clean categories to display without profile categories
        /// </summary>
        /// <param name="userParentCategories"></param>
        protected override void CleanCategories(IEnumerable<Category> userParentCategories)
        {
            // With null input the picker is not filled, but IsEmptySelectedCategory is still set
            // true at the end.
            Categories = new List<Category>();
            if (userParentCategories != null)
            {
                IEnumerable<Category> processedCategories = Enumerable.Empty<Category>();

                // GetValueOrDefault treats an unset IsReview as false.
                var isReview = ExpenseParameters != null && ExpenseParameters.IsReview.GetValueOrDefault();

                var userCategories = GetAllUserCategories(isReview);

                // When IsReview is false and the user has the profile per diem category, the
                // picker is narrowed to that category via GetDefaultProfileCategoryToShow.
                // Otherwise both lists drop mileage-only, kilometre-only, fixed-amount (Ammount
                // not 0) and self-limited categories. AddPendingParentCategories then combines the
                // filtered user categories with the filtered parents.
                if (!isReview &&
                    UserProfile?.PerDiemCategoryId != 0 &&
                    userCategories.Any(dc => dc.Id == UserProfile.PerDiemCategoryId))
                {
                    processedCategories = GetDefaultProfileCategoryToShow(userCategories, UserProfile.PerDiemCategoryId);
                }
                else
                {
                    userParentCategories = userParentCategories.Where(
                        i => !i.MileageDefaultsOnly && !i.OnlyKM && i.Ammount == 0 && !i.SelfLimited);

                    userCategories =
                        userCategories.Where(i => !i.MileageDefaultsOnly && !i.OnlyKM && i.Ammount == 0 && !i.SelfLimited);

                    processedCategories = userCategories;
                    processedCategories = AddPendingParentCategories(processedCategories, userParentCategories, userParentCategories).ToList();
                }
                FillCategoriesPicker(processedCategories);
            }
            IsEmptySelectedCategory = true;
        }

        /// <summary>
        /// Clean categories to display without profile categories
        /// </summary>
        protected override void CleanSubCategories(IEnumerable<Category> userSubCategories)
        {
            // Needs a selected category. If the profile per diem category is a child of it, that
            // category becomes the only subcategory; otherwise the children passing
            // GetSubCategories are used. HasSubCategories is false when there is no selection or
            // no match.
            SubCategories = new List<Category>();
            if (userSubCategories != null && SelectedCategory != null)
            {
                IEnumerable<Category> processedCategories = Enumerable.Empty<Category>();
                if (UserProfile?.PerDiemCategoryId != 0 &&
                    userSubCategories.Any(dc => dc.Id == UserProfile.PerDiemCategoryId && dc.IdParentCategory == SelectedCategory.Id))
                {
                    var category = userSubCategories.First(dc => dc.Id == UserProfile.PerDiemCategoryId);

                    processedCategories = processedCategories.Concat(new[] { category });
                }
                else
                {
                    processedCategories = GetSubCategories(userSubCategories, SelectedCategory.Id);
                }
                FillSubCategoriesPicker(processedCategories);
            }
            HasSubCategories = SelectedCategory != null && SubCategories.Any();
        }

        /// <summary>
        /// Keeps direct children of the given parent that are not self-limited, fixed-amount,
        /// kilometre-only or mileage-default-only, which are the same exclusions CleanCategories
        /// applies.
        /// </summary>
        protected override IEnumerable<Category> GetSubCategories(IEnumerable<Category> categories, int selectedCategoryId)
        {
            return categories.Where(x => !x.SelfLimited && x.Ammount == 0 && !x.OnlyKM && !x.MileageDefaultsOnly && x.IdParentCategory == selectedCategoryId);
        }

        /// <summary>
        /// Always false for this view model.
        /// </summary>
        protected override bool NeedToLoadRealTimePaymentTypes()
        {
            return false;
        }

        #endregion

        #region Methods that can be overriden

        /// <summary>
        /// The bin is offered only for an expense in NotEntry state opened with parameters.
        /// CanRemove decides when it has a value; otherwise removal is allowed.
        /// </summary>
        protected override bool CanShowBin()
        {
            if (ExpenseData != null && ExpenseData.State == ExpenseStateEnum.NotEntry && ExpenseParameters != null)
            {
                if (ExpenseParameters.CanRemove != null)
                {
                    return ExpenseParameters.CanRemove.Value;
                }
                return true;
            }
            return false;
        }

        #endregion

        #region Modal actions

        /// <summary>
        /// Sets ModalType to the per diem percentage reduction type; reached through
        /// ShowModalPercentageReductionCommand.
        /// </summary>
        private void ShowModalPercentageReduction()
        {
            ModalType = AppEnumLegacy.FloatingModalTypeEnum.PerDiemPercentageReduction;
        }

        #endregion

        #region Wizard methods

        /// <summary>
        /// Excluding drops every chosen item of the selected day and disables the date. Including
        /// again re-adds each item enabled for that date at its default amount from _perdiemDays,
        /// so earlier per-item choices for the day are not restored. Either way the rows and totals
        /// are rebuilt.
        /// </summary>
        private void ExcludeAllDay(bool excluded)
        {
            if (excluded)
            {
                _perdiemItems.RemoveAll(x => x.Date == _selectedDate);
                DisabledDates.Add(_selectedDate);
            }
            else
            {
                // Expects _perdiemDays to contain an entry for the selected date.
                var perdiemCurrentDay = _perdiemDays.FirstOrDefault(x => x.Day == _selectedDate);
                foreach (var item in perdiemCurrentDay.Items)
                {
                    if (IsItemEnabled(_selectedDate, item))
                    {
                        _perdiemItems.Add(new PerDiemItem
                        {
                            ExpenseExternalId = ExpenseExternalId,
                            Date = _selectedDate,
                            Amount = item.Amount,
                            PerDiemItemId = item.Id
                        });
                    }
                }

                DisabledDates.Remove(_selectedDate);
            }
            RefreshPerDiemItemsView();
        }

        /// <summary>
        /// Toggles one item for the selected day. A matching date and item id pair is removed;
        /// otherwise a new item is added with the day definition's amount. Example: tapping a
        /// chosen item removes it, and if it was the day's last item, the day becomes excluded and
        /// disabled. Only the totals are recomputed; the rows are not rebuilt.
        /// </summary>
        private void AddOrRemovePerDiemItem(int perDiemItemId)
        {
            var item = _perdiemItems.FirstOrDefault(x =>
                (x.Date == _selectedDate && x.PerDiemItemId == perDiemItemId));

            if (item != null)
            {
                _perdiemItems.Remove(item);
            }
            else
            {
                // First throws if the selected day or the item id is absent from _perdiemDays, so
                // taps must come from rows built for this day.
                var itemDetails = _perdiemDays.First(x => x.Day == _selectedDate).Items.First(
                    y => y.Id == perDiemItemId);
                _perdiemItems.Add(new PerDiemItem
                {
                    ExpenseExternalId = ExpenseExternalId,
                    Date = _selectedDate,
                    Amount = itemDetails.Amount,
                    PerDiemItemId = perDiemItemId
                });
            }

            // Recomputed after the toggle. Removing a day's last chosen item disables its date,
            // and adding one to an empty day enables the date again.
            AllDayExcluded = !_perdiemItems.Any(y => y.Date == _selectedDate);

            if (AllDayExcluded)
            {
                DisabledDates.Add(_selectedDate);
            }
            else
            {
                DisabledDates.Remove(_selectedDate);
            }

            RefreshAmounts();
        }

        /// <summary>
        /// Changing the selected day rebuilds its rows, heading and totals.
        /// </summary>
        private void DateChosen(DateTime date)
        {
            _selectedDate = date;
            RefreshPerDiemItemsView();
        }

        /// <summary>
        /// Invalid step-one input throws WizardStepValidationException, so none of the step-two
        /// setup below runs. Valid input sets the day count and decides whether the calendar must
        /// be rebuilt. It then prepares step two and records the current values as the previous
        /// ones.
        /// </summary>
        private void CheckGoNextSteps(int step)
        {
            if (!ValidateFirstStep())
            {
                throw new WizardStepValidationException();
            }

            // Inclusive count from the difference of the date parts. Equal start and end give 1,
            // and an end two days after the start gives 3.
            _totalPerDiemDaysDecimal = EndDateValue.Subtract(StartDateValue).Days + 1;
            TotalPerDiemDays = $"{_totalPerDiemDaysDecimal} {LiteralsHelper.GetLiteral("CommonMobileApp_Days")}";

            // Check if we need to recalc or reset
            _perdiemFirstStepModified = CheckIfCalendarNeedRecalc();
            // Must follow the recalc check, since it reads _perdiemFirstStepModified, and precede
            // ResetPreviousValues, which clears that flag.
            InicializationsForStepTwo();
            ResetPreviousValues();
        }

        /// <summary>
        /// On the first visit, or after a step-one change, it rebuilds step two. That means a new
        /// row list, no chosen items, the selected day at the start date, cleared disabled dates,
        /// rules for the chosen policy and times, the destination currency and the per-day item
        /// definitions.
        /// </summary>
        private void InicializationsForStepTwo()
        {
            // Recalc if we have no perdiem days or we do have and we changed the first step values
            if (_perdiemDays == null || (_perdiemDays != null && _perdiemFirstStepModified))
            {
                // Reset values
                PerDiemItemListView = new ObservableCollection<PerDiemItemParameters>();
                // Chosen items are discarded here, so selections made on an earlier visit are lost
                // once step one changes.
                _perdiemItems = new List<PerDiemItem>();
                _selectedDate = StartDateValue;
                DisabledDates.Clear();

                // Policy Rules
                _policyRules = _perDiemManager.GetRulesByPolicyId(SelectedDTOPolicy.Id, StartTimeValue, EndTimeValue);
                // The first-day rule type is read as the first-day reduction and the last-day one
                // as the last-day reduction. A missing rule leaves null, which RefreshAmounts treats as 100%.
                _firstDayRulePercentage = _policyRules.FirstOrDefault(x => x.RuleTypeId == (int)PerDiemRuleEnum.FirstDay)?.Percentage;
                _lastDayRulePercentage = _policyRules.FirstOrDefault(x => x.RuleTypeId == (int)PerDiemRuleEnum.LastDay)?.Percentage;

                // Currency
                _currencyDestination = _currencyManager.GetCurrenciesBy(x => x.Id == SelectedDTODestination.CurrencyId).FirstOrDefault();

                // Create perdiem days
                _perdiemDays = _perDiemManager.GetPerDiemDays(SelectedDTODestination.Id, StartDateValue, EndDateValue, _userId);
            }

            // When ExpenseExternalId is not null, it means it is an existing Perdiem Expense
            // We need to get the existing items
            if (ExpenseExternalId != null && !_perdiemFirstStepModified && !_perdiemItems.Any())
            {
                // Both branches run only while no items are chosen, so an unchanged revisit keeps
                // the current selection. An existing expense with unchanged step one gets its
                // saved items; otherwise every enabled item of every day is chosen.
                LoadPerDiemItems();
            }
            // Otherwise, create the items with default values                
            else if (!_perdiemItems.Any())
            {
                CreatePerDiemItems();
            }
        }

        /// <summary>
        /// Records the current step-one values so the next CheckIfCalendarNeedRecalc compares
        /// against them, and clears the modified flag.
        /// </summary>
        private void ResetPreviousValues()
        {
            _previousPolicy = _selectedPolicy;
            _previousDestination = _selectedDestination;

            _previousStartDate = StartDateValue;
            _previousStartTime = StartTimeValue;
            _previousEndDate = EndDateValue;
            _previousEndTime = EndTimeValue;

            _perdiemFirstStepModified = false;
        }

        /// <summary>
        /// Returns true when any step-one input differs from its recorded previous value. A
        /// previous value still at its sentinel (null, DateTime.MinValue or TimeSpan.MinValue)
        /// counts as unchanged. So the first visit for a new expense returns false and relies on
        /// _perdiemDays being null to build the calendar. Example: editing an expense and changing
        /// only the end time returns true.
        /// </summary>
        private bool CheckIfCalendarNeedRecalc()
        {
            if ((_previousPolicy == null || _previousPolicy == _selectedPolicy) &&
                (_previousDestination == null || _previousDestination == _selectedDestination) &&
                (_previousStartDate == DateTime.MinValue || _previousStartDate == StartDateValue) &&
                (_previousStartTime == TimeSpan.MinValue || _previousStartTime == StartTimeValue) &&
                (_previousEndDate == DateTime.MinValue || _previousEndDate == EndDateValue) &&
                (_previousEndTime == TimeSpan.MinValue || _previousEndTime == EndTimeValue))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the saved items for the expense and disables each date in the range that has none.
        /// Example: a four-day range whose saved items cover only the first three days disables the
        /// fourth.
        /// </summary>
        private void LoadPerDiemItems()
        {
            _perdiemItems = _perDiemManager.GetPerDiemItems(ExpenseExternalId);

            // Adding disabled dates
            foreach (var date in StartDateValue.EachDayUntil(EndDateValue))
            {
                if (!_perdiemItems.Any(x => x.Date == date))
                {
                    DisabledDates.Add(date);
                }
            }

            RefreshPerDiemItemsView();
        }

        /// <summary>
        /// Chooses every item that IsItemEnabled allows on each day of the range, at the day
        /// definition's amount, then refreshes the view. It expects _perdiemDays to hold an entry
        /// for every date.
        /// </summary>
        private void CreatePerDiemItems()
        {
            foreach (var date in StartDateValue.EachDayUntil(EndDateValue))
            {
                var perdiemCurrentDay = _perdiemDays.FirstOrDefault(x => x.Day == date);
                foreach (var item in perdiemCurrentDay.Items)
                {
                    if (IsItemEnabled(date, item))
                    {
                        _perdiemItems.Add(new PerDiemItem
                        {
                            ExpenseExternalId = ExpenseExternalId,
                            Date = date,
                            Amount = item.Amount,
                            PerDiemItemId = item.Id
                        });
                    }
                }
            }

            RefreshPerDiemItemsView();
        }

        private void CheckGoPrevSteps(int step)
        {
        }

        #endregion

        #region Apis demands

        /// <summary>
        /// Writes the wizard's results onto ExpenseData, persists it and pops the page. The amount
        /// is _totalToReimburseDecimal from the last RefreshAmounts, so step two must have been
        /// prepared, and SelectedDTODestination must be set for the destination id and currency.
        /// </summary>
        private async Task SaveData()
        {
            var reportId = GetSelectedReportId();

            // MoveExpenseToOtherReport returns the report the expense ends up in. ReportId is
            // assigned only when that report is not synchronized.
            var reportParent = MoveExpenseToOtherReport(reportId);

            if (reportParent.SyncState != Core.Synchronization.SynchronizationState.Synchronized)
            {
                ExpenseData.ReportId = reportId;
            }

            // Reload dynamic field values
            ExpenseData.DynamicFieldValues = _dynamicFieldViewModelManager.GetDynamicFieldValues(ExpenseData.ExternalId, this.DynamicFields);

            // An expense still in Unknown state is saved as NotEntry; other states are kept.
            if (ExpenseData.State == ExpenseStateEnum.Unknown)
            {
                ExpenseData.State = ExpenseStateEnum.NotEntry;
            }

            // The per-diem type is the expense type id this screen writes for every claim it saves.
            ExpenseData.ExpenseTypeId = ExpenseTypeDTO.PerDiem;
            // Only an expense without an external id gets a seed hash; one with an id has its seed
            // set to null.
            ExpenseData.Seed = ExpenseData.ExternalId == null ? ExpenseData.GetDTOUniqueHash() : null;

            // Set date in the Expense Date that is the same as the PerDiemDate
            ExpenseData.Date = StartDateValue;
            // The per diem start and end are rebuilt by adding the time values to the date values.
            // Example: a start date with a 07:00 start time gives that day at seven in the
            // morning.
            ExpenseData.Ammount = _totalToReimburseDecimal;
            ((Expense)ExpenseData).PerDiem.PolicyDestinationId = SelectedDTODestination.Id;
            ((Expense)ExpenseData).PerDiem.StartDate = StartDateValue.Add(StartTimeValue);
            ((Expense)ExpenseData).PerDiem.EndDate = EndDateValue.Add(EndTimeValue);
            ExpenseData.CategoryId = GetSelectedCategoryId();
            ExpenseData.Category = GetSelectedCategoryStr();
            ((Expense)ExpenseData).CurrencyId = SelectedDTODestination.CurrencyId;
            ((Expense)ExpenseData).PerDiem.ExpenseExternalId = ExpenseData.ExternalId;
            ((Expense)ExpenseData).PerDiem.Items = _perdiemItems;

            // Items are attached before persisting so the stored per diem carries the current
            // selection.
            PersistExpense();

            await PopAsync();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Computes the selected day's total and the whole range's total from _perdiemItems. First-
        /// and last-day sums are scaled by their rule percentage, or 100 when there is none; days
        /// in between are summed as they are. Example: items of 40 on each of three days, a 50%
        /// first-day rule and no last-day rule give 20 + 40 + 40 = 100 to reimburse.
        /// </summary>
        private void RefreshAmounts()
        {
            decimal totalPerDiem = 0;
            ModalPercentageImageVisible = false;

            decimal? rulesPercentage = null;

            // Get total of all day per all perdiem expense items
            // Overwrite if the day is enabled and has any discount frm policy rules
            var totalFirstDay = _perdiemItems.Where(y => y.Date == StartDateValue)
                .Sum(y => y.Amount) * (_firstDayRulePercentage ?? 100) / 100;

            var totalLastDay = _perdiemItems
                .Where(y => y.Date == EndDateValue)
                .Sum(y => y.Amount) * (_lastDayRulePercentage ?? 100) / 100;

            var totalBetweenDays = _perdiemItems
                .Where(y => y.Date != StartDateValue && y.Date != EndDateValue)
                .Sum(y => y.Amount);

            // The end date is tested before the start date, so a one-day range uses the last-day
            // sum and percentage for the selected day. The percentage badge and label appear only
            // on a first or last day that has a rule.
            if (_selectedDate == EndDateValue)
            {
                totalPerDiem = totalLastDay;
                rulesPercentage = _lastDayRulePercentage;
            }
            else if (_selectedDate == StartDateValue)
            {
                totalPerDiem = totalFirstDay;
                rulesPercentage = _firstDayRulePercentage;
            }
            else
            {
                totalPerDiem = _perdiemItems.Where(y => y.Date == _selectedDate)
                    .Sum(y => y.Amount);
            }

            ModalPercentageImageVisible = rulesPercentage != null;
            TotalLabelPerDiemDays = ModalPercentageImageVisible ? $"{_totalLabel} ({rulesPercentage}%)" : _totalLabel;

            // With a single day only totalLastDay counts, since start and end are the same date
            // and totalFirstDay covers the same items. Example: one day with items of 30 and 20
            // and an 80% last-day rule gives 40.
            _totalToReimburseDecimal = _totalPerDiemDaysDecimal > 1
                ? totalFirstDay + totalLastDay + totalBetweenDays
                : totalLastDay;

            TotalAmount = FormatAmount(totalPerDiem);
            TotalToReimburse = FormatAmount(_totalToReimburseDecimal);
        }

        /// <summary>
        /// Rebuilds the rows for the selected day from its item definitions. Each row shows the
        /// item's name and formatted default amount, is marked selected when a matching item is
        /// chosen, and is enabled per IsItemEnabled. Styles are looked up by key in the application
        /// resources. The heading, AllDayExcluded and totals are then updated.
        /// </summary>
        private void RefreshPerDiemItemsView()
        {
            // Returns early until step two has created the row list.
            if (PerDiemItemListView == null) return;

            PerDiemItemListView.Clear();

            // Getting only per diem items related to the specific day
            _perdiemDays.FirstOrDefault(x => x.Day == _selectedDate).Items.ForEach(x =>
            {
                PerDiemItemListView.Add(new PerDiemItemParameters
                {
                    PerDiemItemId = x.Id,
                    IsItemSelected = _perdiemItems.Any(y => y.PerDiemItemId == x.Id && y.Date == _selectedDate),
                    BaseStackLayoutStyle = (Style)Xamarin.Forms.Application.Current.Resources["ReadOnlyActionableInnerGridStyle"],
                    LeftStyle = (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeft"],
                    LeftString = x.Name,
                    RightStyle = (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackRight"],
                    RightString = FormatAmount(x.Amount),
                    IsItemEnabled = IsItemEnabled(_selectedDate, x)
                });
            });

            ExpensesIncluded = LiteralsHelper.GetLiteral("PerDiem_ExpensesIncluded") + " " + _selectedDate.ToString("d", CultureInfo.CurrentCulture);

            AllDayExcluded = !_perdiemItems.Any(y => y.Date == _selectedDate);
            RefreshAmounts();
        }

        /// <summary>
        /// Applies three checks. On the end date the item must allow the last day. On the start
        /// date, an item with an end time needs StartTimeValue at or before it. On the end date, an
        /// item with a start time needs EndTimeValue at or after it. Example: a trip starting at
        /// 15:00 disables a first-day item ending at 14:00. On a one-day trip all three checks
        /// apply, and days in between are always enabled.
        /// </summary>
        private bool IsItemEnabled(DateTime dateToCheck, PerDiemDayItems item)
        {
            var itemTimeStart = item.StartTime;
            var itemTimeEnd = item.EndTime;

            var valid = true;
            if (dateToCheck == EndDateValue)
            {
                valid = item.ApplyToLastDay;
            }

            if (valid && itemTimeEnd != null && dateToCheck == StartDateValue)
            {
                valid = StartTimeValue <= itemTimeEnd;
            }

            if (valid && itemTimeStart != null && dateToCheck == EndDateValue)
            {
                valid = EndTimeValue >= itemTimeStart;
            }

            return valid;
        }

        /// <summary>
        /// Builds a standard numeric format using the destination currency's decimal count and
        /// appends its sign. Example: with 2 decimals, 1234.5 gives 1,234.50 in an English culture,
        /// followed by a space and the sign.
        /// </summary>
        private string FormatAmount(decimal amount)
        {
            string amountFormat = "{0:N" + _currencyDestination.DecimalNumbers + "}";
            return $"{string.Format(CultureInfo.CurrentCulture, amountFormat, amount)} {_currencyDestination.Sign}";
        }

        #endregion

        #region Step 1 Select Policy actions        

        /// <summary>
        /// Stores the name and looks up the policy by name. When found, it fills the destination
        /// picker and Destinations from that policy and enables the picker. It also sets the empty
        /// flags when the name equals NoSelectedValue and resets the destination to the
        /// placeholder. An unknown name leaves SelectedDTOPolicy null and the destination
        /// untouched.
        /// </summary>
        private void SelectedPolicyChanged(string newSelectedPolicy)
        {
            // Change cell selected by user
            _selectedPolicy = newSelectedPolicy;

            // Convert selected Policy from ViewModel to DTO format
            SelectedDTOPolicy = Policies.FirstOrDefault(i => i.Name == newSelectedPolicy);

            if (SelectedDTOPolicy != null)
            {
                // Prepare simpleCells Picker Destination
                var tempDestinationItems = new ObservableCollection<ExtendedPickerModel>();
                SelectedDTOPolicy.Destinations.ForEach(i => tempDestinationItems.Add(new ExtendedPickerModel(i.Id, i.Name, i.Hits)));
                DestinationElements = tempDestinationItems;

                // Fill selectedDTODestination collection because we need in other steps
                Destinations = SelectedDTOPolicy.Destinations;

                // Enabled the destination picker
                DestinationIsEnabled = true;

                // Reset PolicyEmptyReguired in View
                IsEmptySelectedPolicy = PolicyEmptyRequired = newSelectedPolicy == NoSelectedValue;

                // Clean Destinations temporally
                SelectedDestination = _selectOneDestination;
            }
        }

        /// <summary>
        /// A real name is matched against Destinations; when there is no match the destination is
        /// marked empty but not required. The placeholder clears the DTO and marks the destination
        /// both empty and required. In either case the picker's enabled state follows CanEdit.
        /// </summary>
        private void SelectedDestinationChanged(string newSelectedDestination)
        {
            //change cell selected by user
            _selectedDestination = newSelectedDestination;
            if (newSelectedDestination != _selectOneDestination)
            {
                //Convert selected Destination from ViewModel to DTO format
                SelectedDTODestination = Destinations.FirstOrDefault(i => i.Name == newSelectedDestination);

                //reset DestinationEmptyReguired in View
                IsEmptySelectedDestination = SelectedDTODestination == null;
                DestinationEmptyRequired = false;
            }
            else
            {
                IsEmptySelectedDestination = DestinationEmptyRequired = true;
                SelectedDTODestination = null;
            }

            DestinationIsEnabled = CanEdit;
        }

        /// <summary>
        /// Accepts the new date when IsSummarizedOutOfPeriod or CanSetDateByReportPeriods allows
        /// it, and then sets ExpenseOutOfPeriod on the parameters to false if that flag has a
        /// value. Otherwise it falls back to the saved per diem start date when that is after
        /// DateTime.MinValue, or else to today.
        /// </summary>
        private void StartDateValueChanged(DateTime newSelectedDate)
        {
            if (IsSummarizedOutOfPeriod() || CanSetDateByReportPeriods(newSelectedDate))
            {
                _startDateValue = newSelectedDate;

                if (ExpenseParameters != null)
                {
                    if (ExpenseParameters.ExpenseOutOfPeriod != null)
                    {
                        ExpenseParameters.ExpenseOutOfPeriod = false;
                    }
                }
            }
            else
            {
                _startDateValue = ((Expense)ExpenseData)?.PerDiem.StartDate.Date > DateTime.MinValue ? ((Expense)ExpenseData)?.PerDiem.StartDate.Date ?? DateTime.Today : DateTime.Today;
            }
        }

        #endregion

        #region Validations Wizard v2 Methods

        /// <summary>
        /// Clears all required-field marks, then checks every field without stopping at the first
        /// failure, so every missing field is marked at once. One toast covers all missing fields.
        /// Only when everything is present does DatesAreValid check order and span.
        /// </summary>
        private bool ValidateFirstStep()
        {
            var valid = true;

            ResetValidationVariables();
            ResetPerDiemValidationVariables();

            #region Validate Name

            // The per diem name is kept in ExpenseData.Provider.
            if (string.IsNullOrWhiteSpace(ExpenseData.Provider))
            {
                PerDiemNameEmptyRequired = true;
                valid = false;
            }

            #endregion

            #region Validate Policy

            if (IsEmptySelectedPolicy)
            {
                PolicyEmptyRequired = true;
                valid = false;
            }

            #endregion

            #region Validate Destination

            // The direct comparison with the placeholder is needed because LoadEmptyDestinations
            // leaves IsEmptySelectedDestination false while the placeholder is shown.
            if (IsEmptySelectedDestination || SelectedDestination == _selectOneDestination)
            {
                DestinationEmptyRequired = true;
                valid = false;
            }

            #endregion

            #region Validate Category

            if (UserProfile.CategoryRequired && IsEmptySelectedCategory)
            {
                CategoryEmptyRequired = true;
                valid = false;
            }

            #endregion

            #region Validate subcategory

            // A subcategory is required only while SubCategoryVisible is true.
            if (SubCategoryVisible && IsEmptySelectedSubCategory)
            {
                SubCategoryEmptyRequired = true;
                valid = false;
            }

            #endregion

            #region Validate DynamicField Rules

            // Dynamic fields must pass the value rules, have required top-level and detail values
            // filled, and form a valid path for nested fields. Each failure only clears valid; no
            // flag is raised here.
            if (HasInvalidDynamicFieldValues())
            {
                valid = false;
            }

            if (_dynamicFieldViewModelManager.HasEmptyRequiredDynamicFieldValues(DynamicFields))
            {
                valid = false;
            }

            // validate also detail values
            if (_dynamicFieldViewModelManager.HasEmptyRequiredDetailDynamicFieldValues(DynamicFields))
            {
                valid = false;
            }

            var nestedDynamicFields = DynamicFields.OfType<NestedCustomFieldViewModel>();

            if (!_dynamicFieldViewModelManager.IsValidPath(nestedDynamicFields))
            {
                valid = false;
            }

            #endregion

            #region Validate notes

            if (UserProfile.NotesRequired && string.IsNullOrWhiteSpace(ExpenseData.Notes))
            {
                CommentsEmptyRequired = true;
                valid = false;
            }

            #endregion

            #region Validate dates

            // A start or end date still equal to this fixed default counts as not chosen.
            var defaultDateTime = new DateTime(1900, 1, 1);

            if (StartDateValue == defaultDateTime)
            {
                StartDateEmptyRequired = true;
                valid = false;
            }

            if (EndDateValue == defaultDateTime)
            {
                EndDateEmptyRequired = true;
                valid = false;
            }

            #endregion

            if (!valid)
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_RequiredEmptyFields"));
                return false;
            }

            return DatesAreValid();
        }

        /// <summary>
        /// Clears the per diem-specific required flags; the shared ones are cleared by
        /// ResetValidationVariables.
        /// </summary>
        private void ResetPerDiemValidationVariables()
        {
            EndDateEmptyRequired =
                CommentsEmptyRequired =
                    StartDateEmptyRequired =
                        DestinationEmptyRequired =
                            PolicyEmptyRequired =
                                PerDiemNameEmptyRequired =
                                    false;
        }

        /// <summary>
        /// Rejects an end before the start, a span longer than 62 days, and a same-day range whose
        /// start time is not before its end time. Each case marks both dates and shows its own
        /// toast. Example: an end 62 days after the start passes, giving 63 per diem days, while 63
        /// days fails.
        /// </summary>
        private bool DatesAreValid()
        {
            if (StartDateValue > EndDateValue)
            {
                StartDateEmptyRequired = EndDateEmptyRequired = true;
                Toast(LiteralsHelper.GetLiteral("PerDiem_WrongDateOrder"));
                return false;
            }

            var days = 62; // 2 Months
            if ((EndDateValue.Date - StartDateValue.Date).TotalDays > days)
            {
                StartDateEmptyRequired = EndDateEmptyRequired = true;
                Toast(LiteralsHelper.GetLiteral("PerDiem_DontAllowMoreThan2Months"));
                return false;
            }

            // Equal times on the same day also fail, as with the default 07:00 start and end.
            if (StartDateValue.Date == EndDateValue.Date && TimeSpan.Compare(StartTimeValue, EndTimeValue) >= 0)
            {
                Toast(LiteralsHelper.GetLiteral("PerDiem_WrongDateOrder"));
                StartDateEmptyRequired = EndDateEmptyRequired = true;
                return false;
            }

            return true;
        }
        #endregion
    }
}
