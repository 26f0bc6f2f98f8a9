/*
 * Drives the screen for creating or editing an expense advance. It binds the picker lists for
 * currencies and workflows, the amount text, the travel-day fields and dynamic fields to an
 * Advance object that is either passed in through Initialize or created fresh. Each activation
 * loads currencies first, then copies the advance's values into bindable properties and then loads
 * workflows and dynamic fields; the order matters because the currency and workflow setters look
 * up their items by name in the lists loaded before them. Saving parses the amount, runs
 * validation and confirmation dialogs, writes the edited values back into the advance, stores it
 * through the advance manager and pops the page.
 */
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ExtendedPickerModel = Galdetec.App.Components.ExtendedPickerModel;
using Style = Xamarin.Forms.Style;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Bindable state for one advance form. The view model also answers workflow searches through
    /// SearchItems, SelectItem and CleanItem, which query the master service online and then cache
    /// the chosen workflow in the local repository.
    /// </summary>
    public class NewAdvanceViewModel : GaldetecBaseViewModel, IParametizableViewModel<Advance>
    {
        private readonly IWorkflowRepository _workflowRepository;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IMastersService _masterService;
        private readonly IAdvanceManager _advanceManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly ITimeHandler _timeHandler;
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IDynamicFieldViewModelManager _dynamicFieldViewModelManager;
        private Profile _userProfile;
        private int? _masterUserId;
        private ObservableCollection<ExtendedPickerModel> _workflowsStr;
        private string _selectedWorkflow;
        private IList<Workflow> _workflows;
        private Workflow _selectedWorkflowItem;
        private bool _showWorkflowsPicker;
        /// <summary>
        /// Starts true so the form treats the workflow as unselected until SelectedWorkflowStr
        /// receives a value.
        /// </summary>
        private bool _isEmptySelectedWorkflow = true;
        /// <summary>
        /// Visible by default; LoadData hides it for new advances, for status 0 and whenever
        /// sync-error notifications are shown.
        /// </summary>
        private bool _showRejectedLayout = true;
        private bool _showRejectedReasonLayout;
        private bool _hasDynamicFields;
        private ObservableCollection<DynamicFieldViewModel> _dynamicFields;
        private bool _multiCurrencyAdvance;
        private ObservableCollection<ExtendedPickerModel> _currenciesStr;
        private string _selectedCurrencyStr;
        private IList<Currency> _currencies;
        private Currency _selectedCurrency;
        private Advance _advanceData;
        private string _amountStrMultiCurrency;
        private string _amountStr;
        /// <summary>
        /// Holds the amount parsed at the start of SaveAdvance; ValidateModel and
        /// AdvanceMaxDBAmountExceeded read this cached value rather than parsing AmountStr again.
        /// </summary>
        private decimal _amountDec;
        private int? _daysOfTravel;
        private bool _advanceForTravel;
        /// <summary>
        /// 1 January 1900 marks "no pick-up date chosen"; LoadData sets it for past or missing
        /// dates and SaveAdvance maps it back to null.
        /// </summary>
        private DateTime _advancePickUpDate = new DateTime(1900, 1, 1);
        private ICommand _saveCommand;
        private ICommand _showOrHideReasonCommand;
        private ICommand _navigateToMulticurrencyDetailsCommand;
        private ICommand _showNotificationMultiCurrencyCommand;
        private ICommand _onUnfocusAmountCommand;
        private bool _workflowEmptyRequired;
        private bool _advanceNameEmptyRequired;
        private bool _totalAmountEmptyRequired;
        private bool _zeroTravelDays;
        private bool _advanceCurrencyEmptyRequired;
        /// <summary>
        /// Working list filled by SetNotificationAreaElements and then handed to
        /// NotificationAreaElement, which has its own backing field.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElements;

        /// <summary>
        /// Localized prompt text; CleanItem assigns it to SelectedWorkflowStr to reset the workflow
        /// picker.
        /// </summary>
        public string EmptySelectedValue
        {
            get => _emptySelectedValue;
            set
            {
                if (string.Equals(_emptySelectedValue, value, StringComparison.Ordinal))
                    return;

                _emptySelectedValue = value;
                OnPropertyChanged(nameof(this.EmptySelectedValue));
            }
        }

        /// <summary>
        /// Also raises SelectedValue, because SelectedValue compares the current workflow text
        /// against this literal.
        /// </summary>
        public string NoSelectedValue
        {
            get => _noSelectedValue;
            set
            {
                if (string.Equals(_noSelectedValue, value, StringComparison.Ordinal))
                    return;

                _noSelectedValue = value;
                OnPropertyChanged(nameof(this.SelectedValue));
                OnPropertyChanged(nameof(this.NoSelectedValue));
            }
        }

        /// <summary>
        /// Resolved once per instance from the localized literals when the view model is
        /// constructed.
        /// </summary>
        private string _emptySelectedValue = LiteralsHelper.GetLiteral("ManualExpensePage_Select");
        private string _noSelectedValue = LiteralsHelper.GetLiteral("Picker_NoSelection");

        public string TotalAmountLabel { get; } = $"{LiteralsHelper.GetLiteral("ManualExpensePage_Total")} *";
        public string ReasonLabel { get; } = $"{LiteralsHelper.GetLiteral("SavedAdvancePage_Reason")} *";
        public string WorkflowLabel { get; } = $"{LiteralsHelper.GetLiteral("NewReportPage_Workflow")} *";
        public string TravelDaysLabel { get; } = $"{LiteralsHelper.GetLiteral("Advances_LabelTravelDays")} *";

        /// <summary>
        /// Gives the date entry a hint in the profile culture's short date pattern, so the
        /// placeholder matches how the user is expected to type dates.
        /// </summary>
        public string PickUpDatePlaceHolder => _profileManager.GetCultureInfo().DateTimeFormat.ShortDatePattern;

        public ObservableCollection<ExtendedPickerModel> WorkflowsStr
        {
            get => _workflowsStr;
            set
            {
                if (Equals(WorkflowsStr, value))
                    return;

                _workflowsStr = value;
                OnPropertyChanged(nameof(this.WorkflowsStr));
            }
        }

        public IList<Workflow> Workflows
        {
            get => _workflows;
            set
            {
                if (Equals(Workflows, value))
                    return;

                _workflows = value;
                OnPropertyChanged(nameof(this.Workflows));
            }
        }

        /// <summary>
        /// Holds the Workflow object that SelectedWorkflowStr resolves from its name; null means no
        /// workflow is chosen.
        /// </summary>
        public Workflow SelectedWorkflow
        {
            get => _selectedWorkflowItem;
            set
            {
                if (Equals(_selectedWorkflowItem, value))
                    return;

                _selectedWorkflowItem = value;
                OnPropertyChanged(nameof(this.SelectedWorkflow));
            }
        }

        public bool ShowWorkflowsPicker
        {
            get => _showWorkflowsPicker;
            set
            {
                if (_showWorkflowsPicker == value)
                    return;

                _showWorkflowsPicker = value;
                OnPropertyChanged(nameof(this.ShowWorkflowsPicker));
            }
        }

        public bool IsEmptySelectedWorkflow
        {
            get => _isEmptySelectedWorkflow;
            set
            {
                if (_isEmptySelectedWorkflow == value)
                    return;

                _isEmptySelectedWorkflow = value;
                OnPropertyChanged(nameof(this.IsEmptySelectedWorkflow));
            }
        }

        public IWorkflowRepository WorkflowRepository => _workflowRepository;

        public bool ShowRejectedLayout
        {
            get => _showRejectedLayout;
            set
            {
                if (_showRejectedLayout == value)
                    return;

                _showRejectedLayout = value;
                OnPropertyChanged(nameof(this.ShowRejectedLayout));
            }
        }

        public bool ShowRejectedReasonLayout
        {
            get => _showRejectedReasonLayout;
            set
            {
                if (_showRejectedReasonLayout == value)
                    return;

                _showRejectedReasonLayout = value;
                OnPropertyChanged(nameof(this.ShowRejectedReasonLayout));
            }
        }

        /// <summary>
        /// Whitespace-only rejection reasons count as empty after Trim, so ShowOrHideReason will
        /// not open an empty panel.
        /// </summary>
        public bool RejectedMessageFilled => !string.IsNullOrEmpty(AdvanceData?.RejectReason?.Trim());

        public bool HasDynamicFields
        {
            get => _hasDynamicFields;
            set
            {
                if (_hasDynamicFields == value)
                    return;

                _hasDynamicFields = value;
                OnPropertyChanged(nameof(this.HasDynamicFields));
            }
        }

        public ObservableCollection<DynamicFieldViewModel> DynamicFields
        {
            get => _dynamicFields;
            set
            {
                if (Equals(DynamicFields, value))
                    return;

                _dynamicFields = value;
                OnPropertyChanged(nameof(this.DynamicFields));
            }
        }

        /// <summary>
        /// An advance is Multicurrency if there is more than one Target Currency.
        /// </summary>
        public bool MultiCurrencyAdvance
        {
            get => _multiCurrencyAdvance;
            set
            {
                if (_multiCurrencyAdvance == value)
                    return;

                _multiCurrencyAdvance = value;
                OnPropertyChanged(nameof(this.MultiCurrencyAdvance));
            }
        }

        public ObservableCollection<ExtendedPickerModel> CurrenciesStr
        {
            get => _currenciesStr;
            set
            {
                if (Equals(CurrenciesStr, value))
                    return;

                _currenciesStr = value;
                OnPropertyChanged(nameof(this.CurrenciesStr));
            }
        }

        /// <summary>
        /// Selecting a currency by its display name resolves the Currency from Currencies, writes
        /// its Id into AdvanceData, clears the currency-required flag and reformats the amount to
        /// that currency's decimals. Names that match no loaded currency, such as the empty string
        /// used for new advances without a default, leave SelectedCurrency null and AdvanceData
        /// untouched.
        /// </summary>
        public string SelectedCurrencyStr
        {
            get => _selectedCurrencyStr;
            set
            {
                if (string.Equals(_selectedCurrencyStr, value, StringComparison.Ordinal))
                    return;

                _selectedCurrencyStr = value;
                OnPropertyChanged(nameof(this.SelectedCurrencyStr));
                // Needs Currencies and AdvanceData to be set first; LoadCurrencies and LoadData
                // run in that order for this reason.
                SelectedCurrency = Currencies
                    .FirstOrDefault(x => x.Name == value);
                if (SelectedCurrency != null)
                {
                    AdvanceData.CurrencyId = SelectedCurrency.Id;
                    AdvanceCurrencyEmptyRequired = false;
                    NormalizeAmountDecimals();
                }
            }
        }

        public IList<Currency> Currencies
        {
            get => _currencies;
            set
            {
                if (Equals(Currencies, value))
                    return;

                _currencies = value;
                OnPropertyChanged(nameof(this.Currencies));
            }
        }

        /// <summary>
        /// The maximum and recommended amount properties are computed from the selected currency's
        /// exchange rate, so every one of them is re-announced here for the bound labels to
        /// refresh.
        /// </summary>
        public Currency SelectedCurrency
        {
            get => _selectedCurrency;
            set
            {
                if (Equals(_selectedCurrency, value))
                    return;

                _selectedCurrency = value;
                OnPropertyChanged(nameof(this.AdvanceMaximumAmountLabel));
                OnPropertyChanged(nameof(this._maximumAmount));
                OnPropertyChanged(nameof(this.AdvanceAboveMaximumAmount));
                OnPropertyChanged(nameof(this.AdvanceRecomendedAmountLabel));
                OnPropertyChanged(nameof(this._recomendedAmount));
                OnPropertyChanged(nameof(this.AdvanceHasRecomendedAmount));
                OnPropertyChanged(nameof(this.SelectedCurrency));
            }
        }

        public ICurrencyRepository CurrencyRepository => _currencyRepository;

        /// <summary>
        /// RejectedMessageFilled is derived from the advance's reject reason, so it is raised
        /// whenever the advance is replaced.
        /// </summary>
        public Advance AdvanceData
        {
            get => _advanceData;
            set
            {
                if (Equals(_advanceData, value))
                    return;

                _advanceData = value;
                OnPropertyChanged(nameof(this.RejectedMessageFilled));
                OnPropertyChanged(nameof(this.AdvanceData));
            }
        }

        public string AmountStrMultiCurrency
        {
            get => _amountStrMultiCurrency;
            set
            {
                if (string.Equals(_amountStrMultiCurrency, value, StringComparison.Ordinal))
                    return;

                _amountStrMultiCurrency = value;
                OnPropertyChanged(nameof(this.AmountStrMultiCurrency));
            }
        }

        /// <summary>
        /// Changing the amount text re-announces AdvanceAboveMaximumAmount, which parses this text
        /// on each read.
        /// </summary>
        public string AmountStr
        {
            get => _amountStr;
            set
            {
                if (string.Equals(_amountStr, value, StringComparison.Ordinal))
                    return;

                _amountStr = value;
                OnPropertyChanged(nameof(this.AdvanceAboveMaximumAmount));
                OnPropertyChanged(nameof(this.AmountStr));
            }
        }

        /// <summary>
        /// The recommended amount scales with the number of travel days, so its value, flag and
        /// label are re-announced with each change.
        /// </summary>
        public int? DaysOfTravel
        {
            get => _daysOfTravel;
            set
            {
                if (Equals(DaysOfTravel, value))
                    return;

                _daysOfTravel = value;
                OnPropertyChanged(nameof(this._recomendedAmount));
                OnPropertyChanged(nameof(this.AdvanceHasRecomendedAmount));
                OnPropertyChanged(nameof(this.AdvanceRecomendedAmountLabel));
                OnPropertyChanged(nameof(this.DaysOfTravel));
            }
        }

        public bool AdvanceForTravel
        {
            get => _advanceForTravel;
            set
            {
                if (_advanceForTravel == value)
                    return;

                _advanceForTravel = value;
                OnPropertyChanged(nameof(this.AdvanceForTravel));
            }
        }

        public DateTime AdvancePickUpDate
        {
            get => _advancePickUpDate;
            set
            {
                if (DateTime.Equals(_advancePickUpDate, value))
                    return;

                _advancePickUpDate = value;
                OnPropertyChanged(nameof(this.AdvancePickUpDate));
            }
        }

        /// <summary>
        /// Comes from the profile captured in the constructor; it is not refreshed if the active
        /// profile changes later.
        /// </summary>
        public bool HasAmountTravelDay => _userProfile.HasAmountTravelDay;

        /// <summary>
        /// True only when the profile has a maximum, the selected currency has an exchange rate and
        /// the parsed amount is strictly greater than the converted maximum. For example, a maximum
        /// of 500 at rate 1.1 gives 550, so an amount of 550 is allowed and 550.01 is not.
        /// </summary>
        public bool AdvanceAboveMaximumAmount => _userProfile?.AdvanceMaxAmount != null
            && (_maximumAmount != null && GetAmountDecimal() > _maximumAmount);

        public string AdvanceMaximumAmountLabel => $"{LiteralsHelper.GetLiteral("Advances_LabelMaxAmount")} {GetAmountWithSelectedSign(_maximumAmount)}";

        /// <summary>
        /// Converts the profile's advance maximum into the selected currency by multiplying it by
        /// the exchange rate. The result is null when either value is missing, and callers treat
        /// null as "no limit".
        /// </summary>
        private decimal? _maximumAmount
        {
            get
            {
                decimal? advanceMaxAmount = _userProfile?.AdvanceMaxAmount;
                decimal? selectedCurrencyExchangeRate = SelectedCurrency?.ExchangeRate;

                if (!advanceMaxAmount.HasValue || !selectedCurrencyExchangeRate.HasValue)
                    return null;

                // Example: maximum 1000 with exchange rate 0.85 yields 850 in the selected
                // currency.
                return advanceMaxAmount * selectedCurrencyExchangeRate;
            }
        }

        public bool AdvanceHasRecomendedAmount => _recomendedAmount.HasValue;

        public string AdvanceRecomendedAmountLabel => $"{LiteralsHelper.GetLiteral("Advances_LabelRecomendedAmount")} {GetAmountWithSelectedSign(_recomendedAmount)}";

        /// <summary>
        /// Recommended total equals the daily amount times the travel days, converted by the
        /// selected currency's rate. Nullable arithmetic makes the result null if any factor is
        /// missing, which hides the recommendation. Example: 40 per day × 3 days × rate 1.2 = 144.
        /// </summary>
        private decimal? _recomendedAmount
        {
            get
            {
                decimal? recomendedDailyAmount = _userProfile?.AdvanceRecomendedDailyAmount;
                decimal? daysOfTravel = DaysOfTravel;
                decimal? totalAmountEur = recomendedDailyAmount * daysOfTravel;
                decimal? selectedCurrencyExchangeRate = SelectedCurrency?.ExchangeRate;

                if (!totalAmountEur.HasValue || !selectedCurrencyExchangeRate.HasValue)
                    return null;

                return totalAmountEur * selectedCurrencyExchangeRate;
            }
        }

        /// <summary>
        /// Formats an amount with the selected currency's sign and decimal count using the current
        /// UI culture. For sign "$" and 2 decimals, 1234.5 is formatted as "$1,234.50" under an
        /// English culture.
        /// </summary>
        private string GetAmountWithSelectedSign(decimal? amount)
        {
            string selectedSign = SelectedCurrency?.Sign;
            // When no currency is selected the interpolation leaves the precision blank, giving
            // "{0:N}", which uses the culture's default number of decimals.
            string amountFormat = $"{{0:N{SelectedCurrency?.DecimalNumbers}}}";
            string amountFormatWithSign = $"{selectedSign}{amountFormat}";

            // String.Format renders a null amount as an empty string, so the label shows only the
            // currency sign.
            return String.Format(CultureInfo.CurrentCulture, amountFormatWithSign, amount);
        }

        public ICommand SaveCommand
        {
            get => _saveCommand;
            set
            {
                if (Equals(_saveCommand, value))
                    return;

                _saveCommand = value;
                OnPropertyChanged(nameof(this.SaveCommand));
            }
        }

        public ICommand ShowOrHideReasonCommand
        {
            get => _showOrHideReasonCommand;
            set
            {
                if (Equals(_showOrHideReasonCommand, value))
                    return;

                _showOrHideReasonCommand = value;
                OnPropertyChanged(nameof(this.ShowOrHideReasonCommand));
            }
        }

        public ICommand NavigateToMulticurrencyDetailsCommand
        {
            get => _navigateToMulticurrencyDetailsCommand;
            set
            {
                if (Equals(_navigateToMulticurrencyDetailsCommand, value))
                    return;

                _navigateToMulticurrencyDetailsCommand = value;
                OnPropertyChanged(nameof(this.NavigateToMulticurrencyDetailsCommand));
            }
        }

        public ICommand ShowNotificationMultiCurrencyCommand
        {
            get => _showNotificationMultiCurrencyCommand;
            set
            {
                if (Equals(_showNotificationMultiCurrencyCommand, value))
                    return;

                _showNotificationMultiCurrencyCommand = value;
                OnPropertyChanged(nameof(this.ShowNotificationMultiCurrencyCommand));
            }
        }

        public ICommand OnUnfocusAmountCommand
        {
            get => _onUnfocusAmountCommand;
            set
            {
                if (Equals(_onUnfocusAmountCommand, value))
                    return;

                _onUnfocusAmountCommand = value;
                OnPropertyChanged(nameof(this.OnUnfocusAmountCommand));
            }
        }

        public bool WorkflowEmptyRequired
        {
            get => _workflowEmptyRequired;
            set
            {
                if (_workflowEmptyRequired == value)
                    return;

                _workflowEmptyRequired = value;
                OnPropertyChanged(nameof(this.WorkflowEmptyRequired));
            }
        }

        public bool AdvanceNameEmptyRequired
        {
            get => _advanceNameEmptyRequired;
            set
            {
                if (_advanceNameEmptyRequired == value)
                    return;

                _advanceNameEmptyRequired = value;
                OnPropertyChanged(nameof(this.AdvanceNameEmptyRequired));
            }
        }

        public bool TotalAmountEmptyRequired
        {
            get => _totalAmountEmptyRequired;
            set
            {
                if (_totalAmountEmptyRequired == value)
                    return;

                _totalAmountEmptyRequired = value;
                OnPropertyChanged(nameof(this.TotalAmountEmptyRequired));
            }
        }

        public bool ZeroTravelDays
        {
            get => _zeroTravelDays;
            set
            {
                if (_zeroTravelDays == value)
                    return;

                _zeroTravelDays = value;
                OnPropertyChanged(nameof(this.ZeroTravelDays));
            }
        }

        public bool AdvanceCurrencyEmptyRequired
        {
            get => _advanceCurrencyEmptyRequired;
            set
            {
                if (_advanceCurrencyEmptyRequired == value)
                    return;

                _advanceCurrencyEmptyRequired = value;
                OnPropertyChanged(nameof(this.AdvanceCurrencyEmptyRequired));
            }
        }

        public List<NotificationAreaElement> NotificationAreaElement
        {
            get => _notificationAreaElements2;
            set
            {
                if (Equals(NotificationAreaElement, value))
                    return;

                _notificationAreaElements2 = value;
                OnPropertyChanged(nameof(this.NotificationAreaElement));
            }
        }

        private List<NotificationAreaElement>
            _notificationAreaElements2;

        /// <summary>
        /// Captures the active profile once and wires every command. Data loading waits until
        /// OnActivated, so Initialize can supply an advance before anything is read.
        /// </summary>
        public NewAdvanceViewModel(
            IConnectivityManager connectivityManager,
            IMastersService masterService,
            IWorkflowRepository workflowRepository,
            IProfileManager profileManager,
            ICurrencyRepository currencyRepository,
            IAdvanceManager advanceManager,
            IDynamicFieldManager dynamicFieldManager,
            ITimeHandler timeHandler,
            IDynamicFieldViewModelManager dynamicFieldViewModelManager)
            : base(profileManager)
        {
            _connectivityManager = connectivityManager;
            _masterService = masterService;
            _workflowRepository = workflowRepository;
            _currencyRepository = currencyRepository;
            _advanceManager = advanceManager;
            _dynamicFieldManager = dynamicFieldManager;
            _timeHandler = timeHandler;
            _dynamicFieldViewModelManager = dynamicFieldViewModelManager;

            // LoadData skips its work when there is no active profile, although other members
            // dereference _userProfile directly.
            _userProfile = profileManager.GetActiveProfile();
            _masterUserId = _userProfile?.IdMaster;

            // SaveAdvance is async void, so the command starts it and does not observe its
            // completion.
            SaveCommand = new Command(SaveAdvance);
            ShowOrHideReasonCommand = new Command(ShowOrHideReason);
            NavigateToMulticurrencyDetailsCommand = new Command(async () => await NavigateToMulticurrencyDetails());
            ShowNotificationMultiCurrencyCommand = new Command(async () => await ShowNotificationMultiCurrency());
            OnUnfocusAmountCommand = new Command(NormalizeAmountDecimals);
            // Starts with an empty dynamic-field collection; LoadData later passes this same
            // collection to the dynamic field manager when it loads the fields.
            _notificationAreaElements = new List<NotificationAreaElement>();
            DynamicFields = new ObservableCollection<DynamicFieldViewModel>();
            HasDynamicFields = false;
        }

        /// <summary>
        /// Toggles the rejection-reason panel, but it can only open when a non-blank reason exists.
        /// For example, hidden with reason "Over budget" becomes shown, shown becomes hidden, and
        /// hidden with a blank reason stays hidden.
        /// </summary>
        private void ShowOrHideReason()
        {
            ShowRejectedReasonLayout = !ShowRejectedReasonLayout && RejectedMessageFilled;
        }

        /// <summary>
        /// Stores the advance to edit. When this is never called, AdvanceData stays null and
        /// LoadData treats the form as a new advance.
        /// </summary>
        public void Initialize(Advance advance)
        {
            AdvanceData = advance;
        }

        /// <summary>
        /// Reloads everything on every activation, so returning to the page rebuilds the pickers
        /// from the repositories.
        /// </summary>
        public override void OnActivated()
        {
            // Must run before LoadData, because LoadData selects a currency by name from
            // Currencies.
            LoadCurrencies();
            LoadData();

            base.OnActivated();
        }

        /// <summary>
        /// Only live currencies of the active profile that have an exchange rate are offered. This
        /// guarantees that SelectedCurrency.ExchangeRate.Value in SaveAdvance and the cast in
        /// AdvanceMaxDBAmountExceeded have a value.
        /// </summary>
        private void LoadCurrencies()
        {
            ObservableCollection<ExtendedPickerModel> currenciesForPicker = new ObservableCollection<ExtendedPickerModel>();
            Currencies = new List<Currency>();
            // The picker model keeps the same order the repository returns, together with each
            // currency's hit count.
            IEnumerable<Currency> currencies = _currencyRepository
                .Select(x => !x.IsRemoved &&
                             x.IdProfile == _userProfile.IdProfile &&
                             x.ExchangeRate != null);
            if (currencies != null)
            {
                foreach (Currency currency in currencies)
                {
                    Currencies.Add(currency);
                    currenciesForPicker.Add(new ExtendedPickerModel(currency.Id, currency.Name, currency.Hits));
                }
            }

            CurrenciesStr = currenciesForPicker;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Copies an existing advance into the form fields, or creates a new advance with default
        /// currency and workflow. After that it loads the workflows and the profile's advance
        /// dynamic fields for whichever advance is now in AdvanceData.
        /// </summary>
        private void LoadData()
        {
            if (_userProfile == null)
                return;

            if (AdvanceData != null)
            {
                // Must run before the next check, which uses the notification list it sets.
                SetNotificationAreaElements();

                // Status 0 is the same status SaveAdvance assigns, and such advances hide the
                // rejected layout. So do advances that are showing sync errors.
                if (AdvanceData.StatusId == 0 || NotificationAreaElement.Any())
                    ShowRejectedLayout = false;

                // Any positive trip-day count marks the advance as travel-related; null or zero
                // days turn the travel section off.
                AdvanceForTravel = AdvanceData.DaysTrip != null && AdvanceData.DaysTrip > 0;
                DaysOfTravel = AdvanceData.DaysTrip;

                // Advances with several target currencies cannot be edited per currency here. The
                // stored preformatted amount text is shown instead, and SaveAdvance leaves their
                // currency entries unchanged.
                if (AdvanceData.Currencies.Count() > 1)
                {
                    MultiCurrencyAdvance = true;
                    AmountStrMultiCurrency = AdvanceData.AmountStr;
                }
                else
                {
                    // Assumes a single-currency advance has at least one Currencies entry; a
                    // missing target amount is shown as 0.00.
                    decimal amountInTargetCurrency = AdvanceData.Currencies.FirstOrDefault().Target.Amount ?? 0;
                    AmountStr = amountInTargetCurrency.ToString("0.00", CultureInfo.CurrentCulture);
                    AdvanceAmount advanceTargetCurrency = AdvanceData.Currencies.FirstOrDefault().Target;
                    Currency currencyToSelect =
                        Currencies.FirstOrDefault(x => x.Id == advanceTargetCurrency.CurrencyId);
                    if (currencyToSelect != null)
                    {
                        // Going through the name setter also sets AdvanceData.CurrencyId and
                        // reformats AmountStr to the currency's decimals.
                        SelectedCurrencyStr = currencyToSelect.Name;
                    }
                }

                // Past or missing pick-up dates reset to the "no date" value, so an edited advance
                // can never carry a date earlier than today.
                AdvancePickUpDate = AdvanceData.PickUpDate != null && AdvanceData.PickUpDate >= DateTime.Today.Date ? AdvanceData.PickUpDate.Value : new DateTime(1900, 1, 1);
            }
            else
            {
                // A new advance has no rejection to show.
                ShowRejectedLayout = false;
                AdvanceData = new Advance();
                // The default currency must match the profile's CurrencyId and also pass the same
                // filters as LoadCurrencies, so that it can be found in Currencies by name.
                Currency defaultCurrency = _currencyRepository
                    .FirstOrDefault(x => !x.IsRemoved &&
                                         x.IdProfile == _userProfile.IdProfile &&
                                         x.ExchangeRate != null &&
                                         x.Id == _userProfile.CurrencyId);

                // When no default is found, the empty name leaves SelectedCurrency null, and
                // validation will later require a currency.
                SelectedCurrencyStr = defaultCurrency?.Name ?? string.Empty;

                if (Workflows != null && Workflows.Count() == 1)
                {
                    AdvanceData.WorkflowId = Workflows.FirstOrDefault().Id;
                }

                // Assigns the new advance its seed from its unique hash and the current UTC time
                // provided by the time handler.
                AdvanceData.Seed = AdvanceData.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());
            }

            // Runs after AdvanceData is guaranteed to exist, because LoadWorkflows reads and
            // writes AdvanceData.WorkflowId.
            LoadWorkflows();

            // Dynamic fields are defined per profile, and their values are bound to this advance
            // through AdvanceIdentifier.
            IEnumerable<DynamicField> dynamicFields = _dynamicFieldManager.GetAdvanceDynamicFields(_userProfile.IdProfile);
            DynamicFields = _dynamicFieldViewModelManager.LoadDynamicFields(AdvanceData.AdvanceIdentifier, dynamicFields, DynamicFields, true);
            HasDynamicFields = DynamicFields.Any();
        }

        /// <summary>
        /// Builds a single sync-failure entry when the advance failed to be added or updated during
        /// synchronization, otherwise an empty list. Tapping the entry opens the request-error
        /// modal.
        /// </summary>
        private void SetNotificationAreaElements()
        {
            if (AdvanceData.SyncState == SynchronizationState.ErrorAdding || AdvanceData.SyncState == SynchronizationState.ErrorUpdating)
            {
                _notificationAreaElements = new List<NotificationAreaElement>
                {
                    new NotificationAreaElement
                        {NotificationType = NotificationAreaType.SyncReportAddOrUploadFailed, TapActionCommand = new Command((obj) => ShowMessage())},
                };
            }

            // Publishes the built list; NotificationAreaElement raises a change only when the list
            // instance differs.
            NotificationAreaElement = _notificationAreaElements;
            // Replaces the working list so that later builds do not modify the list now bound to
            // the view.
            _notificationAreaElements = new List<NotificationAreaElement>();
        }

        /// <summary>
        /// Reuses the rejected-report modal layout to show the generic request-error text.
        /// </summary>
        private void ShowMessage()
        {
            ModalLiveInfo = LiteralsHelper.GetLiteral("ReportPage_RequestError");
            ModalType = FloatingModalTypeEnum.RejectedReportReason;
        }

        /// <summary>
        /// Writes the form back into AdvanceData and saves it only after ValidateModel succeeds and
        /// the user confirms. The advance is saved with status 0 and the current UTC request date,
        /// and then the page is popped.
        /// </summary>
        public async void SaveAdvance()
        {
            // Parsed before validation because ValidateModel and AdvanceMaxDBAmountExceeded read
            // _amountDec rather than AmountStr.
            _amountDec = GetAmountDecimal();
            bool validatedModel = await ValidateModel();

            if (!validatedModel)
                return;

            // New advances have no currency entries yet, so one empty target amount is created to
            // receive the single-currency values below.
            if (AdvanceData.Currencies == null)
            {
                AdvanceData.Currencies = new List<AdvanceForeignExchange>
                {
                    new AdvanceForeignExchange
                    {
                        Target = new AdvanceAmount()
                    }
                };
            }

            // Single-currency advances take amount, currency, rate, sign and decimals from the
            // selected currency. Validation has already ensured a currency name is present in this
            // case.
            if (!MultiCurrencyAdvance)
            {
                AdvanceData.Currencies.FirstOrDefault().Target.Amount = _amountDec;
                AdvanceData.Currencies.FirstOrDefault().Target.CurrencyId = SelectedCurrency.Id;
                AdvanceData.Currencies.FirstOrDefault().ExchangeRate = SelectedCurrency.ExchangeRate.Value;
                AdvanceData.Sign = SelectedCurrency.Sign;
                AdvanceData.DecimalNumbers = SelectedCurrency.DecimalNumbers;
            }

            AdvanceData.DaysTrip = DaysOfTravel;
            // Converts the "no date" value back to null before storing.
            AdvanceData.PickUpDate = AdvancePickUpDate != new DateTime(1900, 1, 1) ? AdvancePickUpDate : (DateTime?)null;
            AdvanceData.DynamicFieldValues = _dynamicFieldViewModelManager.GetDynamicFieldValues(AdvanceData.AdvanceIdentifier, DynamicFields);
            // Saving always resets the status to 0, including for advances that were previously
            // rejected.
            AdvanceData.StatusId = 0;
            AdvanceData.RequestDate = DateTime.UtcNow;

            // The false argument is passed unchanged to the manager; its meaning is defined there.
            _advanceManager.SaveAdvance(AdvanceData, false);

            // Leaves the form only after the save call returns.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Validates the model.
        /// </summary>
        /// <returns>true</returns>
        /// <returns>false</returns>
        public async Task<bool> ValidateModel()
        {
            // Validation runs in stages: missing currency and invalid dynamic values stop at once
            // with their own toast. Required-field checks then all run so every empty field is
            // flagged together. The last stage is an amount dialog that can still reject the
            // request or ask for confirmation.
            bool hasError = false;
            ResetValidationVariables();

            // Multi-currency advances are exempt because their currencies are not chosen on this
            // form.
            if (string.IsNullOrWhiteSpace(SelectedCurrencyStr) && MultiCurrencyAdvance == false)
            {
                Toast(LiteralsHelper.GetLiteral("CommonMobileApp_SelectCurrency"));
                AdvanceCurrencyEmptyRequired = true;
                return false;
            }

            // Values that are present but malformed block the request before the required-field
            // checks run.
            if (_dynamicFieldViewModelManager.HasInvalidDynamicFieldValues(DynamicFields))
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_InvalidDynamicFields"));
                return false;
            }

            // A name made only of spaces counts as empty.
            if (AdvanceData.Name == null || AdvanceData.Name.Trim() == string.Empty)
                hasError = AdvanceNameEmptyRequired = true;

            // A zero or unparsable amount is required only for single-currency advances whose
            // status is not 3.
            if (_amountDec == 0 && !MultiCurrencyAdvance && AdvanceData.StatusId != 3)
                hasError = TotalAmountEmptyRequired = true;

            // A workflow is mandatory only when there is more than one to choose from; with one,
            // LoadWorkflows selects it automatically.
            if (Workflows.Count() > 1 && SelectedWorkflow == null)
                hasError = WorkflowEmptyRequired = true;

            // Travel advances need a positive number of days; both null and 0 are rejected.
            if (AdvanceForTravel && (DaysOfTravel == 0 || DaysOfTravel is null))
                hasError = ZeroTravelDays = true;

            // Both the top-level and detail checks on required dynamic fields can set the error,
            // and each can leave its own markers on the fields.
            if (_dynamicFieldViewModelManager.HasEmptyRequiredDynamicFieldValues(DynamicFields))
                hasError = true;

            if (_dynamicFieldViewModelManager.HasEmptyRequiredDetailDynamicFieldValues(DynamicFields))
                hasError = true;

            // Nested custom fields must form a valid path through their levels before the request
            // can proceed.
            IEnumerable<NestedCustomFieldViewModel> nestedFields = DynamicFields.OfType<NestedCustomFieldViewModel>();
            if (!(_dynamicFieldViewModelManager.IsValidPath(nestedFields)))
                hasError = true;

            // One toast covers all required-field failures flagged above.
            if (hasError)
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_RequiredEmptyFields"));
                return false;
            }

            // && binds tighter than ||, so the database cap is checked even when the profile sets
            // no maximum. Exceeding either shows an accept-only dialog and always fails. Above the
            // recommended amount, the user may still choose to request; otherwise a plain
            // confirmation is shown. Cancelling either of those two dialogs fails validation.
            if (!MultiCurrencyAdvance
                && (_maximumAmount != null && _amountDec > _maximumAmount
                    || AdvanceMaxDBAmountExceeded()))
            {
                await ShowNotification(
                    LiteralsHelper.GetLiteral("Advances_AmountGreaterThanMaxTitle")
                    + $" ({GetAmountWithSelectedSign(_maximumAmount)})",
                    LiteralsHelper.GetLiteral("Advances_AmountGreaterThanMaxBody"),
                    LiteralsHelper.GetLiteral("CommonMobileApp_Accept"));
                hasError = true;
            }
            else if (AdvanceForTravel && _recomendedAmount != null && _amountDec > _recomendedAmount)
                hasError = ! await ShowNotification(
                    LiteralsHelper.GetLiteral("Advances_AmountGreaterThanRecomendedTitle")
                    + $" ({GetAmountWithSelectedSign(_recomendedAmount)})",
                    LiteralsHelper.GetLiteral("Advances_AmountGreaterThanRecomendedBody"),
                    LiteralsHelper.GetLiteral("CommonMobileApp_Request"),
                    LiteralsHelper.GetLiteral("CommonMobileApp_Cancel"));
            else hasError = ! await ShowNotification(
                    LiteralsHelper.GetLiteral("Advances_SendAdvanceConfirmationTitle"),
                    LiteralsHelper.GetLiteral("Advances_SendAdvanceConfirmationBody"),
                    LiteralsHelper.GetLiteral("CommonMobileApp_Request"),
                    LiteralsHelper.GetLiteral("CommonMobileApp_Cancel"));

            return !hasError;
        }

        /// <summary>
        /// Clears the required-field flags before each validation run. AdvanceCurrencyEmptyRequired
        /// is left out; selecting a currency clears it instead.
        /// </summary>
        private void ResetValidationVariables()
        {
            this.TotalAmountEmptyRequired = this.ZeroTravelDays = AdvanceNameEmptyRequired = WorkflowEmptyRequired = false;
        }

        /// <summary>
        /// Shows an untitled warning about multi-currency advances with a single accept button.
        /// </summary>
        private async Task ShowNotificationMultiCurrency()
        {
            await ShowNotification("", LiteralsHelper.GetLiteral("Advances_MultiCurrencyWebWarning"), LiteralsHelper.GetLiteral("CommonMobileApp_Accept"));
        }

        /// <summary>
        /// Treats an empty or null amount text as "0" so parsing always has input.
        /// </summary>
        private string GetAmount()
        {
            return string.IsNullOrEmpty(AmountStr) ? "0" : AmountStr;
        }

        /// <summary>
        /// Parses user-typed amounts leniently. The regex keeps only the leading signed number with
        /// at most one separator, and dots become commas for parsing under the Spanish culture.
        /// Example: "12.50 EUR" → "12.50" → "12,50" → 12.50. Text that does not parse yields 0.
        /// </summary>
        private decimal GetAmountDecimal()
        {
            string amountString = GetAmount();

            // Group 1 is the leading run of optional minus, digits, one optional separator
            // character and more digits; everything after it is dropped.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(^-?\d*[\.|,]?\d*).*$");
            amountString = regex.Match(amountString).Groups[1].Value;

            // With es-ES, a comma is the decimal separator, so both "12.5" and "12,5" parse as
            // 12.5 after the replacement.
            if (decimal.TryParse(amountString.Replace(".", ","),
                System.Globalization.NumberStyles.Number,
                new CultureInfo("es-ES"),
                out decimal amount))
            {
                return amount;
            }

            // Unparsable text, such as "abc" which leaves an empty capture, becomes 0 and later
            // fails the required-amount check.
            return 0;
        }

        /// <summary>
        /// Rewrites the amount text with exactly the selected currency's decimal places in the
        /// profile culture. With 2 decimals, "12.5" becomes "12.50" or "12,50" depending on the
        /// culture. Zero, negative and unparsable amounts clear the field. Nothing changes until a
        /// currency is selected.
        /// </summary>
        private void NormalizeAmountDecimals()
        {
            if (SelectedCurrency == null)
                return;

            // Builds a fixed-point format string such as "{0:F2}" or "{0:F0}".
            string format = string.Format("{{0:{0}{1}}}", "F", SelectedCurrency.DecimalNumbers);
            decimal amount = GetAmountDecimal();

            // Output in the profile culture may use a comma decimal separator; GetAmountDecimal
            // accepts it because it normalizes dots to commas anyway.
            AmountStr = amount > 0 ? string.Format(_profileManager.GetCultureInfo(), format, amount) : "";
        }

        /// <summary>
        /// Opens a read-only list with one row per target currency of the advance, showing the
        /// currency code on the left and the formatted amount on the right.
        /// </summary>
        private async Task NavigateToMulticurrencyDetails()
        {
            // Currency details come from the repository filtered to the active profile and to the
            // ids used by the advance, including removed currencies.
            IEnumerable<AdvanceAmount> advanceTargetCurrencies = AdvanceData.Currencies.Select(i => i.Target);
            IEnumerable<int> advanceCurrenciesIds = advanceTargetCurrencies.Select(i => i.CurrencyId);
            // The repository query is lazy, so it runs again on each lookup inside the loop below.
            IEnumerable<Currency> currencies = _currencyRepository.Select(i => i.IdProfile == _userProfile.IdProfile &&
                                                                               advanceCurrenciesIds.Contains(i.Id));

            List<DetailsListParameters> parameters = new List<DetailsListParameters>();
            foreach (AdvanceAmount targetCurrency in advanceTargetCurrencies)
            {
                // First throws if a target currency is not found for the active profile.
                Currency currency = currencies.First(i => i.Id == targetCurrency.CurrencyId);
                // For sign "€" and 2 decimals, 1500 becomes "€1,500.00" under an English culture.
                string amountFormat = currency.Sign + "{0:N" + currency.DecimalNumbers.ToString() + "}";

                parameters.Add(new DetailsListParameters
                {
                    BaseStackLayoutStyle = (Style)Application.Current.Resources["ReadOnlyActionableInnerGridStyle"],
                    LeftString = currency?.Code ?? string.Empty,
                    LeftStyle = (Style)Application.Current.Resources["Body1BlackLeft"],
                    RightString = String.Format(CultureInfo.CurrentCulture, amountFormat, targetCurrency.Amount),
                    RightStyle = (Style)Application.Current.Resources["Body1GrayRight"]
                });
            }

            // The row list is passed as the navigation parameter of the details page.
            await Navigation.PushAsync<DetailsListViewModel, List<DetailsListParameters>>(parameters);
        }

        /// <summary>
        /// Selecting a workflow by display name keeps SelectedWorkflow, IsEmptySelectedWorkflow and
        /// AdvanceData.WorkflowId in step. The "no selection" literal clears the workflow, and a
        /// name matching no loaded workflow also leaves it null.
        /// </summary>
        public string SelectedWorkflowStr
        {
            get => _selectedWorkflow;
            set
            {
                if (string.Equals(_selectedWorkflow, value, StringComparison.Ordinal))
                    return;

                // Null assignments, which pickers can send while resetting, are ignored and keep
                // the previous workflow.
                if (value != null)
                {
                    _selectedWorkflow = value;
                    OnPropertyChanged(nameof(SelectedValue));
                    OnPropertyChanged(nameof(SelectedWorkflowStr));
                    // Must be set before the lookup below, which is skipped for the "no selection"
                    // entry.
                    IsEmptySelectedWorkflow = value.Equals(NoSelectedValue);
                    // The first workflow whose name matches exactly wins, so duplicate names
                    // resolve to the earliest in Workflows.
                    SelectedWorkflow = !IsEmptySelectedWorkflow ? Workflows.FirstOrDefault(x => x.Name == value) : null;

                    if (SelectedWorkflow != null && AdvanceData != null)
                    {
                        AdvanceData.WorkflowId = SelectedWorkflow.Id;
                    }
                    else if (AdvanceData != null)
                    {
                        AdvanceData.WorkflowId = null;
                    }
                }
            }
        }

        /// <summary>
        /// Bindable form of the workflow text that turns the "no selection" entry into null, so the
        /// picker shows no value.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                return SelectedWorkflowStr == NoSelectedValue
                    ? null
                    : SelectedWorkflowStr;
            }
        }

        /// <summary>
        /// Fills the workflow picker with a leading "no selection" entry (id -1) followed by the
        /// master user's live advance workflows sorted by name. It then chooses which workflow to
        /// show, in this order: the one saved on the advance, the profile default, or the only
        /// available workflow.
        /// </summary>
        private void LoadWorkflows()
        {
            // The leading entry lets the user explicitly pick "no workflow".
            var workflowStr = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue, 0)
            };

            Workflows = new List<Workflow>();

            // Workflows belong to the master user id, not to the profile id used for currencies.
            IEnumerable<Workflow> workflows = _workflowRepository
                .Select(x =>
                    !x.IsRemoved &&
                    x.IdProfile == _masterUserId &&
                    x.Type == WorkflowTypeEnum.Advance)
                .OrderBy(x => x.Name);
            if (workflows != null)
            {
                foreach (Workflow workflow in workflows)
                {
                    workflowStr.Add(new ExtendedPickerModel(workflow.Id, workflow.Name, workflow.Hits));
                    Workflows.Add(workflow);
                }

                WorkflowsStr = workflowStr;
                // With zero or one workflow the picker stays hidden; the next steps may still
                // force it visible.
                ShowWorkflowsPicker = Workflows != null && Workflows.Count() > 1;
            }

            // The saved workflow is looked up without the IsRemoved filter, so a deleted workflow
            // is still recognized.
            if (AdvanceData.WorkflowId != null)
            {
                // A match must be an advance workflow of the same master user; anything else is
                // treated as not found.
                Workflow advanceWorkflow = _workflowRepository
                    .FirstOrDefault(x => x.Id == AdvanceData.WorkflowId &&
                                         x.IdProfile == _userProfile.IdMaster &&
                                         x.Type == WorkflowTypeEnum.Advance);
                if (advanceWorkflow != null)
                {
                    bool advanceWorkflowIsDeleted = advanceWorkflow.IsRemoved;
                    bool advanceWorkflowNotFound = !Workflows.Any(x => x.Id == AdvanceData.WorkflowId);
                    // A removed or no-longer-listed saved workflow forces the picker visible and
                    // clears the choice, so the user must pick again.
                    ShowWorkflowsPicker |= advanceWorkflowIsDeleted || advanceWorkflowNotFound;

                    if (advanceWorkflowIsDeleted || advanceWorkflowNotFound)
                    {
                        // Selecting the "no selection" literal also sets AdvanceData.WorkflowId to
                        // null.
                        SelectedWorkflowStr = NoSelectedValue;
                    }
                    else
                    {
                        SelectedWorkflowStr = advanceWorkflow.Name;
                    }
                }
                else
                {
                    SelectedWorkflowStr = NoSelectedValue;
                }
            }
            else if (_userProfile.DefaultAdvanceWorkflowId != null)
            {
                // The default is used only if it is among the loaded live workflows; otherwise the
                // empty name leaves the selection unresolved.
                var defaultAdvanceWorkflow = Workflows.FirstOrDefault(x => x.Id == _userProfile.DefaultAdvanceWorkflowId);
                SelectedWorkflowStr = defaultAdvanceWorkflow?.Name ?? string.Empty;
            }

            // When nothing was chosen and exactly one workflow exists, it is selected
            // automatically. This matches the rule in ValidateModel that requires a choice only
            // when there are several.
            if (string.IsNullOrWhiteSpace(SelectedWorkflowStr) && Workflows.Count == 1)
            {
                SelectedWorkflowStr = Workflows.First().Name;
            }
        }

        /// <summary>
        /// Converts the amount back from the selected currency by dividing by its exchange rate,
        /// then compares it against the fixed ceiling. Example: 12,000,000 at rate 1.2 gives
        /// exactly 10,000,000, which counts as exceeded because the test is inclusive.
        /// </summary>
        private bool AdvanceMaxDBAmountExceeded()
        {
            // The cast requires a non-null rate, which holds for currencies loaded by
            // LoadCurrencies.
            decimal totalAmountEur = decimal.Divide(_amountDec, (decimal)SelectedCurrency.ExchangeRate);
            int sqlMaxMoneyValue = 10000000; // More or less the sql Money type value limit
            return totalAmountEur >= sqlMaxMoneyValue;
        }

        /// <summary>
        /// Searches workflows on the master service by filter text. It does so only when the text
        /// is not blank and the network is available; in every other case it returns an empty
        /// result.
        /// </summary>
        public async Task<FilterableItemSearch> SearchItems(string filter)
        {
            // The network check is what keeps a blank or offline search from calling the service.
            if (!string.IsNullOrWhiteSpace(filter) && _connectivityManager.IsNetworkAvailable)
            {
                IEnumerable<Workflow> workflows = await _masterService.GetFilteredWorkflows<IEnumerable<Workflow>>(filter);

                // Removed workflows from the service are excluded, and only id and name are passed
                // to the search list.
                var filterableItemSearch = new FilterableItemSearch()
                {
                    Items = workflows.Where(x => !x.IsRemoved).Select(i => new FilterableItem()
                    {
                        Id = i.Id,
                        Name = i.Name
                    })
                };

                return filterableItemSearch;
            }

            // Returns an empty search object rather than null.
            return await Task.FromResult(new FilterableItemSearch());
        }

        /// <summary>
        /// Makes the chosen search result available locally and selects it. A missing workflow, or
        /// a removed local copy, is replaced by a new live record under the master user before the
        /// list is reloaded and the name selected.
        /// </summary>
        public void SelectItem(FilterableItem item)
        {
            // Matches by id, master user and advance type, so a workflow stored for another type
            // is not treated as present.
            Workflow storedWorkflow = _workflowRepository
                .Select(x => x.Id == item.Id &&
                             x.IdProfile == _userProfile.IdMaster &&
                             x.Type == WorkflowTypeEnum.Advance)
                .FirstOrDefault();

            if (storedWorkflow == null || storedWorkflow.IsRemoved)
            {
                // A removed local copy is deleted first so the fresh record can be added under the
                // same id.
                if (storedWorkflow != null)
                    _workflowRepository.Delete(storedWorkflow);

                Workflow newWorkflow = new Workflow()
                {
                    Id = item.Id,
                    Name = item.Name,
                    IdProfile = _userProfile.IdMaster,
                    IsRemoved = false
                };
                _workflowRepository.Add(newWorkflow, 0);
            }

            // Reloads the live workflows from the repository so that the name lookup in
            // SelectedWorkflowStr can find the chosen item.
            Workflows = _workflowRepository
                           .Select(x =>
                               !x.IsRemoved &&
                               x.IdProfile == _userProfile.IdMaster &&
                               x.Type == WorkflowTypeEnum.Advance)
                               .ToList();

            // Going through the name setter updates SelectedWorkflow and AdvanceData.WorkflowId.
            SelectedWorkflowStr = item.Name;
        }

        /// <summary>
        /// Resets the workflow search selection to the "select" prompt text.
        /// </summary>
        public void CleanItem()
        {
            // Unless a workflow bears exactly this name, the lookup in SelectedWorkflowStr finds
            // nothing and AdvanceData.WorkflowId becomes null.
            SelectedWorkflowStr = EmptySelectedValue;
        }
    }
}
