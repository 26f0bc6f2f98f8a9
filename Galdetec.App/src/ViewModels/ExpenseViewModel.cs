/*
 * Backs the expense detail screen. It loads one expense, or a blank new one, into bindable
 * properties and decides which fields can be edited from the expense state, the profile flags and
 * the reconciliation status. It then validates the form and persists the expense, or attaches a
 * photo or PDF to reconcile a bank movement. OnActivated loads currencies, reports, categories and
 * payment types before LoadData, because LoadData looks values up in those lists. Capture flows
 * subscribe to the media picker events before they start and detach in whichever handler fires.
 * Synchronization messages trigger RefreshData, which merges server changes into the loaded
 * expense.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Entities = Galdetec.App.Data.Entities;
using Device = Xamarin.Forms.Device;
using ExpenseTypeEnum = Galdetec.App.DTO.Enum.ExpenseTypeEnum;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Adds the single-expense screen on top of BaseExpenseViewModel. The ExpenseParameters
    /// received through Initialize feed LoadFromParameters, CanShowBin, the review-mode branches of
    /// LoadMasters and LoadData, and several notification decisions, so most paths read them and a
    /// few dereference them directly.
    /// </summary>
    public class ExpenseViewModel : BaseExpenseViewModel, IParametizableViewModel<ExpenseParameters>
    {
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IExpenseService _expenseService;
        private readonly ISynchronizer _synchronizer;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IMediaPicker _mediaPicker;
        private readonly ICapturesManager _capturesManager;
        private readonly IImageRepository _imageRepository;
        private readonly ICustomVATRateAmountRepository _customVATRateAmountRepository;
        private readonly ICustomVATRateCategoryRepository _customVATRateCategoryRepository;
        private readonly ICustomVATRateRepository _customVATRateRepository;
        private readonly ICustomVATRatePeriodRepository _customVATRatePeriodRepository;
        private readonly ICustomVATManager _customVATManager;
        private readonly ITimeHandler _timeHandler;
        private readonly IImageManager _imageManager;
        private readonly IPdfRender _pdfRender;

        /// <summary>
        /// Starts true in the constructor. SetNotificationArea clears it the first time it launches
        /// the camera for an expense that was opened from a notification and still needs a receipt,
        /// so that automatic capture runs at most once for this view model instance.
        /// </summary>
        private bool _firstTimeValue;
        private bool _firstTime
        {
            get => _firstTimeValue;
            set
            {
                if (_firstTimeValue == value)
                {
                    return;
                }

                _firstTimeValue = value;
                OnPropertyChanged(nameof(_firstTime));
            }
        }

        /// <summary>
        /// Snapshot taken in LoadData of the admin-currency final amount as it was loaded.
        /// RefreshEnvironmentFinalAmount and SelectedCurrencyChanged restore it while amount or
        /// currency are back to their loaded values. The save paths null the expense's
        /// FinalAmmountStr once the shown value no longer matches it.
        /// </summary>
        private string _originalFinalAmmountStr;
        /// <summary>
        /// Snapshot of the loaded amount text. It is compared as a string, not as a number, by
        /// RefreshEnvironmentFinalAmount.
        /// </summary>
        private string _originalAmmountStr;

        /// <summary>
        /// Name of the currency the expense had when loaded. It stays null when the stored currency
        /// id matches no loaded currency, and in that case every later currency selection counts as
        /// a change.
        /// </summary>
        private string _originalSelectedCurrencyStr;

        public ICurrencyRepository CurrencyRepository => _currencyRepository;

        #region BINDED PROPERTIES

        /// <summary>
        /// Set in LoadData only when the profile asks for the internal camera and the runtime
        /// platform is Android. CaptureImageToConciliate then pushes the custom camera page instead
        /// of using the media picker.
        /// </summary>
        bool _useInternalCameraValue;
        private bool _useInternalCamera
        {
            get => _useInternalCameraValue;
            set
            {
                if (_useInternalCameraValue == value)
                {
                    return;
                }

                _useInternalCameraValue = value;
                OnPropertyChanged(nameof(_useInternalCamera));
            }
        }

        /// <summary>
        /// Re-entry guard for CaptureImageToConciliate. It is cleared again before the picker or
        /// camera page opens, so it only covers the preparation steps and the offline check, not
        /// the time the camera is on screen.
        /// </summary>
        private bool _isCapturing;
        
        private string _expensePageTitle;
        /// <summary>
        /// File paths already accepted by OnMediaCapturedToConciliate. A second capture event with
        /// the same path is ignored. The list is emptied in the constructor and on disappearing.
        /// </summary>
        List<string> _capturedExpenses = new List<string>();

        public string ExpensePageTitle
        {
            get => _expensePageTitle;
            set
            {
                if (string.Equals(_expensePageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _expensePageTitle = value;
                OnPropertyChanged(nameof(ExpensePageTitle));
            }
        }

        ImageSource _reconciliationImage;
        public ImageSource ReconciliationImage
        {
            get => _reconciliationImage;
            set
            {
                if (Equals(_reconciliationImage, value))
                {
                    return;
                }

                _reconciliationImage = value;
                // ReconciliationImageAttached is computed from this property, so it has to be
                // notified as well. Otherwise bindings and the attached check in the save path
                // would show the previous state.
                OnPropertyChanged(nameof(ReconciliationImageAttached));
                OnPropertyChanged(nameof(ReconciliationImage));
                
            }
        }
        
        public bool ReconciliationImageAttached => ReconciliationImage != null;
        /// <summary>
        /// Dates on or before 1 January 1900 count as no date. A new expense starts at
        /// DateTime.MinValue, and LoadData maps such stored dates to MinValue, so this reads false
        /// until the user picks a date.
        /// </summary>
        public bool HasDate => Date > new DateTime(1900, 1, 1);
        
        private DateTime _date;
        /// <summary>
        /// Hides the base Date. A new value is accepted when IsSummarizedOutOfPeriod() is true or
        /// CanSetDateByReportPeriods allows it. Otherwise the field falls back to the stored
        /// expense date, or today, and the date bindings are refreshed so the picker shows the
        /// value that was actually kept.
        /// </summary>
        public new DateTime Date
        {
            get => _date;
            set
            {
                if (DateTime.Equals(_date, value))
                {
                    return;
                }

                if (IsSummarizedOutOfPeriod() || CanSetDateByReportPeriods(value))
                {
                    _date = value;
                    OnPropertyChanged(nameof(DateToShow));
                    OnPropertyChanged(nameof(Date));
                    OnPropertyChanged(nameof(HasDate));

                    // An accepted date clears the ExpenseOutOfPeriod flag, but only when that flag
                    // has a value. A null flag stays null.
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
                    // Rejected value: the day part of the stored expense date is used when it is
                    // later than DateTime.MinValue, otherwise today. A new expense whose stored
                    // date is MinValue therefore lands on today.
                    _date = ExpenseData?.Date?.Date > DateTime.MinValue
                        ? ExpenseData?.Date?.Date ?? DateTime.Today
                        : DateTime.Today;

                    OnPropertyChanged(nameof(DateToShow));
                    OnPropertyChanged(nameof(Date));
                }
            }
        }

        /// <summary>
        /// The picker cannot usefully show MinValue, so this shows today while there is no date.
        /// Writing it goes through the Date setter and its period check, so a rejected pick reverts
        /// to whatever Date ends up holding.
        /// </summary>
        public DateTime DateToShow
        {
            get => HasDate ? Date : DateTime.Today;
            set
            {
                if (DateTime.Equals(DateToShow, value))
                {
                    return;
                }

                Date = value;

                OnPropertyChanged(nameof(Date));
                OnPropertyChanged(nameof(DateToShow));
            }
        }
        
        private string _totalRate;
        public string TotalRate
        {
            get { return _totalRate; }
            set
            {
                if (string.Equals(_totalRate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _totalRate = value;

                OnPropertyChanged(nameof(TotalRate));
            }
        }
        
        /// <summary>
        /// Localized label with " *" appended when the profile requires a merchant. TINTitle and
        /// InvoiceNumberTitle follow the same pattern with their own profile flags.
        /// </summary>
        public string ProviderTitle =>
            LiteralsHelper.GetLiteral("ManualExpensePage_Provider")
            + ((UserProfile?.MerchantRequired ?? false) ? " *" : string.Empty);
        
        private ObservableCollection<ExtendedPickerModel> _currenciesStr;
        public ObservableCollection<ExtendedPickerModel> CurrenciesStr
        {
            get { return _currenciesStr; }
            set
            {
                if (Equals(CurrenciesStr, value))
                {
                    return;
                }

                _currenciesStr = value;

                OnPropertyChanged("CurrenciesStr");
            }
        }
        
        private string _selectedCurrencyStr;
        /// <summary>
        /// The picker binds currency names. Setting a name looks up the Currency whose Name matches
        /// exactly in Currencies. Only when one is found does its Id go into the expense and
        /// SelectedCurrencyChanged run. An unknown name leaves SelectedCurrency null and the
        /// expense's CurrencyId unchanged. Currencies must already be filled by LoadMasters.
        /// </summary>
        public string SelectedCurrencyStr
        {
            get { return _selectedCurrencyStr; }
            set
            {
                if (string.Equals(_selectedCurrencyStr, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedCurrencyStr = value;
                OnPropertyChanged(nameof(SelectedCurrencyStr));
                SelectedCurrency = Currencies.FirstOrDefault(x => x.Name == value);
                if (SelectedCurrency != null)
                {
                    ((ExpenseData as Expense)).CurrencyId = SelectedCurrency.Id;
                    SelectedCurrencyChanged();
                }
            }
        }

        IList<Currency> _currencies;
        public IList<Currency> Currencies
        {
            get { return _currencies; }
            set
            {
                if (Equals(Currencies, value))
                {
                    return;
                }

                _currencies = value;

                OnPropertyChanged("Currencies");
            }
        }

        private Currency _selectedCurrency;
        public Currency SelectedCurrency
        {
            get
            {
                return _selectedCurrency;
            }
            set
            {
                if (Equals(_selectedCurrency, value))
                {
                    return;
                }
                // SelectedCurrencySign reads from this property, so it is notified together with
                // it.
                _selectedCurrency = value;
                OnPropertyChanged(nameof(SelectedCurrencySign));
                OnPropertyChanged(nameof(SelectedCurrency));
            }
        }

        public string SelectedCurrencySign => SelectedCurrency?.Sign ?? string.Empty;

        public bool HasState => ExpenseData != null && ExpenseData.State != ExpenseStateEnum.None;
        
        ImageSource _detailImage;
        public ImageSource DetailImage
        {
            get { return _detailImage; }
            set
            {
                if (Equals(_detailImage, value))
                {
                    return;
                }

                _detailImage = value;
                OnPropertyChanged("DetailImage");
            }
        }

        private bool _isNewExpense;
        public bool IsNewExpense
        {
            get { return _isNewExpense; }
            set
            {
                if (_isNewExpense == value)
                {
                    return;
                }

                _isNewExpense = value;
                OnPropertyChanged("IsNewExpense");
            }
        }
        
        /// <summary>
        /// Pending and Validating both count as pending. LoadData locks provider, date, TIN and
        /// invoice number while this is true, and the cancel-process and show-data buttons depend
        /// on it.
        /// </summary>
        public bool IsPending => ExpenseData != null &&
                                 (ExpenseData.State == ExpenseStateEnum.Pending
                                  || ExpenseData.State == ExpenseStateEnum.Validating);
        
        /// <summary>
        /// Requires the profile's multi-capture flag and an expense that is neither a bank movement
        /// nor marked by the conciliation flag tested here. A null profile or a null expense gives
        /// false before any cast is used.
        /// </summary>
        public bool CanMultiCapture => UserProfile != null &&
                                       UserProfile.MultiCapture &&
                                       ExpenseData != null &&
                                       !(ExpenseData as Expense).IsBankinterConciliation &&
                                       !(ExpenseData as Expense).IsBankMovement;

        /// <summary>
        /// One-shot save latch. SaveExpense returns early while it is false and clears it before
        /// its asynchronous work, so a second tap during a save does nothing. OnActivated,
        /// CancelCapture, SaveBankMovementWithoutJustify and the bank-movement branch without an
        /// image set it back to true.
        /// </summary>
        private bool _canSaveExpense;
        public bool CanSaveExpense
        {
            get
            {
                return _canSaveExpense;
            }
            set
            {
                if (_canSaveExpense == value)
                {
                    return;
                }

                _canSaveExpense = value;
                OnPropertyChanged("CanSaveExpense");
            }
        }
        
        /// <summary>
        /// Hidden without a profile, for bank movements, and for expenses that are not pending.
        /// Otherwise the profile flag decides. IsBankMovement notifies this property because it
        /// depends on it.
        /// </summary>
        public bool IsCancelBPOProcessVisible
        {
            get
            {
                if (UserProfile == null || IsBankMovement || !IsPending)
                {
                    return false;
                }

                return UserProfile.CancelBPOProcessEnabled;
            }
        }
        
        /// <summary>
        /// Shown whenever a profile is loaded and the expense is Pending or Validating.
        /// </summary>
        public bool IShowDataButtonVisible => UserProfile != null && IsPending;
        
        /// <summary>
        /// Working list filled by SetNotificationArea. It is assigned to NotificationAreaElements
        /// only once fully built, so bindings receive one complete replacement instead of a list
        /// that grows item by item.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElements;

        List<NotificationAreaElement> _shownNotificationAreaElements;
        // The weaver would take _notificationAreaElements for the backing field and skip every set of it.
        [PropertyChanged.DoNotCheckEquality]
        public List<NotificationAreaElement> NotificationAreaElements
        {
            get { return _shownNotificationAreaElements; }
            set
            {
                // List equality is by reference, so every fresh list built by SetNotificationArea
                // passes this check and raises a change notification.
                if (Equals(NotificationAreaElements, value))
                {
                    return;
                }

                _shownNotificationAreaElements = value;
                OnPropertyChanged("NotificationAreaElements");
            }
        }
        
        /// <summary>
        /// The TIN field shows only when the profile makes it visible and the expense has an image.
        /// LoadData sets HasImage from the stored ImagePath. InvoiceNumberVisible follows the same
        /// rule.
        /// </summary>
        public bool TINVisible => (UserProfile?.TINVisible ?? false) && HasImage;
        public string TINTitle =>
            LiteralsHelper.GetLiteral("ExpensePage_TIN")
            + ((UserProfile?.TINRequired ?? false) ? " *" : string.Empty);
        private bool _tinEmptyRequired;
        public bool TINEmptyRequired
        {
            get { return _tinEmptyRequired; }
            set
            {
                if (_tinEmptyRequired == value)
                {
                    return;
                }

                _tinEmptyRequired = value;
                OnPropertyChanged("TINEmptyRequired");
            }
        }

        private bool _isTINEditable;
        public bool IsTINEditable
        {
            get { return _isTINEditable; }
            set
            {
                if (_isTINEditable == value)
                {
                    return;
                }

                _isTINEditable = value;
                OnPropertyChanged("IsTINEditable");
            }
        }

        /// <summary>
        /// No backing field: it reads and writes the TIN of the underlying Expense directly. The
        /// getter tolerates a missing expense and returns an empty string. The setter writes
        /// through the cast, so ExpenseData must already hold an Expense when a value is assigned.
        /// </summary>
        public string ExpenseTIN 
        { 
            get
            {
                return (ExpenseData as Expense)?.TIN ?? string.Empty;
            } 
            set
            {
                if (string.Equals(ExpenseTIN, value, StringComparison.Ordinal))
                {
                    return;
                }

                (ExpenseData as Expense).TIN = value;
                OnPropertyChanged(nameof(ExpenseTIN));
            }
        }
 
        public bool InvoiceNumberVisible => (UserProfile?.InvoiceNumberVisible ?? false) && HasImage;
        public string InvoiceNumberTitle =>
            LiteralsHelper.GetLiteral("ExpensePage_InvoiceNumber")
            + ((UserProfile?.InvoiceNumberRequired ?? false) ? " *" : string.Empty);
        private bool _invoiceNumberEmptyRequired;
        public bool InvoiceNumberEmptyRequired
        {
            get { return _invoiceNumberEmptyRequired; }
            set
            {
                if (_invoiceNumberEmptyRequired == value)
                {
                    return;
                }

                _invoiceNumberEmptyRequired = value;
                OnPropertyChanged("InvoiceNumberEmptyRequired");
            }
        }

        private bool _isInvoiceNumberEditable;
        public bool IsInvoiceNumberEditable
        {
            get { return _isInvoiceNumberEditable; }
            set
            {
                if (_isInvoiceNumberEditable == value)
                {
                    return;
                }

                _isInvoiceNumberEditable = value;
                OnPropertyChanged("IsInvoiceNumberEditable");
            }
        }

        /// <summary>
        /// Same pass-through as ExpenseTIN, for the invoice number. RefreshData assigns it so the
        /// binding is notified when a synchronized invoice number arrives.
        /// </summary>
        public string ExpenseInvoiceNumber
        {
            get =>  (ExpenseData as Expense)?.InvoiceNumber ?? String.Empty;
            set
            {
                if (String.Equals(ExpenseInvoiceNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                (ExpenseData as Expense).InvoiceNumber = value;
                OnPropertyChanged(nameof(ExpenseInvoiceNumber));
            }
        }

        private string _uuid;
        /// <summary>
        /// Copied from the expense in LoadData. A non-empty value makes UUIDVisible true, which
        /// locks date, amount, currency and provider, and makes ValidateExpense insist that the
        /// UUID is still filled.
        /// </summary>
        public string UUID
        {
            get { return _uuid; }
            set
            {
                if (string.Equals(_uuid, value, StringComparison.Ordinal))
                {
                    return;
                }

                _uuid = value;
                OnPropertyChanged("UUID");
            }
        }

        private bool _uuidVisible;
        public bool UUIDVisible
        {
            get { return _uuidVisible; }
            set
            {
                if (_uuidVisible == value)
                {
                    return;
                }

                _uuidVisible = value;
                OnPropertyChanged("UUIDVisible");
            }
        }
        private bool _uuidEmptyRequired;
        public bool UUIDEmptyRequired
        {
            get { return _uuidEmptyRequired; }
            set
            {
                if (_uuidEmptyRequired == value)
                {
                    return;
                }

                _uuidEmptyRequired = value;
                OnPropertyChanged("UUIDEmptyRequired");
            }
        }

        /// <summary>
        /// This flag, ExpenseIsReconciled and IsBankMovement are filled together by
        /// GetRealTimeReconciliationInfo from the expense and the selected payment method. LoadData
        /// then uses them to lock fields.
        /// </summary>
        private bool _expenseIsRealTimeReconcilable;
        public bool ExpenseIsRealTimeReconcilable
        {
            get => _expenseIsRealTimeReconcilable;
            set
            {
                if (_expenseIsRealTimeReconcilable == value)
                {
                    return;
                }

                _expenseIsRealTimeReconcilable = value;
                OnPropertyChanged(nameof(ExpenseIsRealTimeReconcilable));
            }
        }

        private bool _expenseIsReconciled;
        public bool ExpenseIsReconciled
        {
            get => _expenseIsReconciled;
            set
            {
                if (_expenseIsReconciled == value)
                {
                    return;
                }

                _expenseIsReconciled = value;
                OnPropertyChanged(nameof(ExpenseIsReconciled));
            }
        }

        private bool _isBankMovement;
        public bool IsBankMovement
        {
            get => _isBankMovement;
            set
            {
                if (_isBankMovement == value)
                {
                    return;
                }

                _isBankMovement = value;
                OnPropertyChanged(nameof(IsCancelBPOProcessVisible));
                OnPropertyChanged(nameof(IsBankMovement));
            }
        }

        private bool _canReconcileRealTime;
        /// <summary>
        /// True when ReconciliableItems has any entry. Attaching a reconciliation photo or a
        /// rendered PDF forces it false. Removing the attachment or cancelling the capture
        /// recomputes it from ReconciliableItems.
        /// </summary>
        public bool CanReconcileRealTime
        {
            get => _canReconcileRealTime;
            set
            {
                if (_canReconcileRealTime == value)
                {
                    return;
                }

                _canReconcileRealTime = value;
                OnPropertyChanged(nameof(CanReconcileRealTime));
            }
        }

        private string _labelMergeComponent;
        public string LabelMergeComponent
        {
            get => _labelMergeComponent;
            set
            {
                if (_labelMergeComponent == value)
                {
                    return;
                }

                _labelMergeComponent = value;
                OnPropertyChanged(nameof(LabelMergeComponent));
            }
        }

        private bool _mergeButtonVisible;
        public bool MergeButtonVisible
        {
            get => _mergeButtonVisible;
            set
            {
                if (_mergeButtonVisible == value)
                {
                    return;
                }

                _mergeButtonVisible = value;
                OnPropertyChanged(nameof(MergeButtonVisible));
            }
        }

        /// <summary>
        /// Starts as an empty sequence rather than null, so the Any() calls in
        /// RemoveImageToConciliate and OnMediaCanceledToConciliate work before
        /// GetRealTimeReconciliationInfo has run.
        /// </summary>
        private IEnumerable<Expense> _reconciliableItems = Enumerable.Empty<Expense>();
        public IEnumerable<Expense> ReconciliableItems
        {
            get => _reconciliableItems;
            set
            {
                if (Equals(ReconciliableItems, value))
                {
                    return;
                }

                _reconciliableItems = value;

                OnPropertyChanged(nameof(ReconciliableItems));
            }
        }

        /// <summary>
        /// Requires a reconciled expense. The selected method's conciliation type must be
        /// conventional, or real-time with the profile's V3 reconciliation enabled; a missing
        /// method counts as conventional. Parameters must be present and must not forbid undoing in
        /// the report. Example: a reconciled expense, no selected method and
        /// CanUndoReconciliationInReport null gives true.
        /// </summary>
        public bool CanUndoReconciliation => ((ExpenseData as Expense)?.IsReconciled ?? false) && 
                                             ((this.SelectedPaymentMethod?.ConciliationType ?? (int)ConciliationModeEnum.ConventionalReconciliation) == (int)ConciliationModeEnum.ConventionalReconciliation || ((this.SelectedPaymentMethod?.ConciliationType ?? (int)ConciliationModeEnum.ConventionalReconciliation) == (int)ConciliationModeEnum.RealTimeReconciliation && this.UserProfile.ReconciliationV3Enabled))
                                             && (ExpenseParameters != null 
                                                                   && (ExpenseParameters.CanUndoReconciliationInReport ?? true));

        /// <summary>
        /// Shown only when a report was selected at load time. It becomes empty once the amount
        /// text or the currency differs from the loaded values, and the save paths then null the
        /// expense's stored final amount.
        /// </summary>
        string _finalAmountInAdminCurrency;
        public string FinalAmountInAdminCurrency
        {
            get
            {
                return _finalAmountInAdminCurrency;
            }
            set
            {
                if (string.Equals(_finalAmountInAdminCurrency, value, StringComparison.Ordinal))
                {
                    return;
                }

                _finalAmountInAdminCurrency = value;
                OnPropertyChanged("FinalAmountInAdminCurrency");
            }
        }

        /// <summary>
        /// Text typed in the save-without-receipt dialog. CollectExpenseData appends it to the
        /// expense notes.
        /// </summary>
        string _acceptSaveBankMovementComments;
        public string AcceptSaveBankMovementComments
        {
            get => _acceptSaveBankMovementComments;
            set
            {
                if (string.Equals(_acceptSaveBankMovementComments, value, StringComparison.Ordinal))
                {
                    return;
                }

                _acceptSaveBankMovementComments = value;
                OnPropertyChanged(nameof(AcceptSaveBankMovementComments));
            }
        } 
        
        ICommand _saveExpenseCommand;
        public ICommand SaveExpenseCommand
        {
            get
            {
                return _saveExpenseCommand;
            }
            set
            {
                if (Equals(_saveExpenseCommand, value))
                {
                    return;
                }
                _saveExpenseCommand = value;
                OnPropertyChanged("SaveExpenseCommand");
            }
        }

        ICommand _deleteExpenseCommand;
        public ICommand DeleteExpenseCommand
        {
            get { return _deleteExpenseCommand; }
            set
            {
                if (Equals(_deleteExpenseCommand, value))
                {
                    return;
                }

                _deleteExpenseCommand = value;
                OnPropertyChanged("DeleteExpenseCommand");
            }
        }

        ICommand _showItemsToMergeCommand;
        public ICommand ShowItemsToMergeCommand
        {
            get
            {
                return _showItemsToMergeCommand;
            }
            set
            {
                if (Equals(_showItemsToMergeCommand, value))
                {
                    return;
                }
                _showItemsToMergeCommand = value;
                OnPropertyChanged(nameof(ShowItemsToMergeCommand));
            }
        }

        ICommand _addJustifyingCommand;
        public ICommand AddJustifyingCommand
        {
            get
            {
                return _addJustifyingCommand;
            }
            set
            {
                if (Equals(_addJustifyingCommand, value))
                {
                    return;
                }

                _addJustifyingCommand = value;
                OnPropertyChanged(nameof(AddJustifyingCommand));
            }
        }
        
        ICommand _showImageCommand;
        public ICommand ShowImageCommand
        {
            get
            {
                return _showImageCommand;
            }
            set
            {
                if (Equals(_showImageCommand, value))
                {
                    return;
                }

                _showImageCommand = value;
                OnPropertyChanged(nameof(ShowImageCommand));
            }
        }

        ICommand _imageSourceSelectorTakeCaptureCommand;
        public ICommand ImageSourceSelectorTakeCaptureCommand
        {
            get
            {
                return _imageSourceSelectorTakeCaptureCommand;
            }
            set
            {
                if (Equals(_imageSourceSelectorTakeCaptureCommand, value))
                {
                    return;
                }

                _imageSourceSelectorTakeCaptureCommand = value;
                OnPropertyChanged(nameof(ImageSourceSelectorTakeCaptureCommand));
            }
        }

        ICommand _imageSourceSelectorPickCaptureCommand;
        public ICommand ImageSourceSelectorPickCaptureCommand
        {
            get
            {
                return _imageSourceSelectorPickCaptureCommand;
            }
            set
            {
                if (Equals(_imageSourceSelectorPickCaptureCommand, value))
                {
                    return;
                }

                _imageSourceSelectorPickCaptureCommand = value;
                OnPropertyChanged(nameof(ImageSourceSelectorPickCaptureCommand));
            }
        }

        ICommand _imageSourceSelectorManuallyCommand;
        public ICommand ImageSourceSelectorManuallyCommand
        {
            get
            {
                return _imageSourceSelectorManuallyCommand;
            }
            set
            {
                if (Equals(_imageSourceSelectorManuallyCommand, value))
                {
                    return;
                }

                _imageSourceSelectorManuallyCommand = value;
                OnPropertyChanged(nameof(ImageSourceSelectorManuallyCommand));
            }
        }
        
        ICommand _editCustomVatCommand;
        public ICommand EditCustomVatCommand
        {
            get
            {
                return _editCustomVatCommand;
            }
            set
            {
                if (Equals(_editCustomVatCommand, value))
                {
                    return;
                }

                _editCustomVatCommand = value;
                OnPropertyChanged("EditCustomVatCommand");
            }
        }
        
        ICommand _onUnfocusDatePickerCommand;
        public ICommand OnUnfocusDatePickerCommand
        {
            get
            {
                return _onUnfocusDatePickerCommand;
            }            
            set
            {
                if (Equals(_onUnfocusDatePickerCommand, value))
                {
                    return;
                }

                _onUnfocusDatePickerCommand = value;
                OnPropertyChanged("OnUnfocusDatePickerCommand");
            }
        }
        
        ICommand _onUnfocusTotalEntryCommand;
        public ICommand OnUnfocusTotalEntryCommand
        {
            get
            {
                return _onUnfocusTotalEntryCommand;
            }
            set
            {
                if (Equals(_onUnfocusTotalEntryCommand, value))
                {
                    return;
                }

                _onUnfocusTotalEntryCommand = value;
                OnPropertyChanged("OnUnfocusTotalEntryCommand");
            }
        }

        private ICommand _undoConciliationCommand;
        public ICommand UndoConciliationCommand
        {
            get { return _undoConciliationCommand; }
            set
            {
                if (Equals(_undoConciliationCommand, value))
                {
                    return;
                }

                _undoConciliationCommand = value;
                OnPropertyChanged(nameof(UndoConciliationCommand));
            }
        }

        private ICommand _saveBankMovementWithoutJustifyCommand;
        public ICommand SaveBankMovementWithoutJustifyCommand
        {
            get { return _saveBankMovementWithoutJustifyCommand; }
            set
            {
                if (Equals(_saveBankMovementWithoutJustifyCommand, value))
                {
                    return;
                }

                _saveBankMovementWithoutJustifyCommand = value;
                OnPropertyChanged(nameof(SaveBankMovementWithoutJustifyCommand));
            }
        }

        private ICommand _addCaptureToCurrentBankMovementCommand;
        public ICommand AddCaptureToCurrentBankMovementCommand
        {
            get { return _addCaptureToCurrentBankMovementCommand; }
            set
            {
                if (Equals(_addCaptureToCurrentBankMovementCommand, value))
                {
                    return;
                }

                _addCaptureToCurrentBankMovementCommand = value;
                OnPropertyChanged(nameof(AddCaptureToCurrentBankMovementCommand));
            }
        }

        private ICommand _addCaptureToCurrentBankMovementLaterCommand;
        public ICommand AddCaptureToCurrentBankMovementLaterCommand
        {
            get { return _addCaptureToCurrentBankMovementLaterCommand; }
            set
            {
                if (Equals(_addCaptureToCurrentBankMovementLaterCommand, value))
                {
                    return;
                }

                _addCaptureToCurrentBankMovementLaterCommand = value;
                OnPropertyChanged(nameof(AddCaptureToCurrentBankMovementLaterCommand));
            }
        }

        private ICommand _acceptSaveBankMovementWithCommentsCommand;
        public ICommand AcceptSaveBankMovementWithCommentsCommand
        {
            get { return _acceptSaveBankMovementWithCommentsCommand; }
            set
            {
                if (Equals(_acceptSaveBankMovementWithCommentsCommand, value))
                {
                    return;
                }

                _acceptSaveBankMovementWithCommentsCommand = value;
                OnPropertyChanged(nameof(AcceptSaveBankMovementWithCommentsCommand));
            }
        }

        private ICommand _addCaptureToConciliateCommand;
        public ICommand AddCaptureToConciliateCommand
        {
            get { return _addCaptureToConciliateCommand; }
            set
            {
                if (Equals(_addCaptureToConciliateCommand, value))
                {
                    return;
                }

                _addCaptureToConciliateCommand = value;
                OnPropertyChanged(nameof(AddCaptureToConciliateCommand));
            }
        }

        private ICommand _addPdfToConciliateCommand;
        public ICommand AddPdfToConciliateCommand
        {
            get { return _addPdfToConciliateCommand; }
            set
            {
                if (Equals(_addPdfToConciliateCommand, value))
                {
                    return;
                }
                
                _addPdfToConciliateCommand = value;
                OnPropertyChanged(nameof(AddPdfToConciliateCommand));
            }
        }
        
        
        private ICommand _removeCaptureToConciliateCommand;
        public ICommand RemoveCaptureToConciliateCommand
        {
            get { return _removeCaptureToConciliateCommand; }
            set
            {
                if (Equals(_removeCaptureToConciliateCommand, value))
                {
                    return;
                }

                _removeCaptureToConciliateCommand = value;
                OnPropertyChanged(nameof(RemoveCaptureToConciliateCommand));
            }
        }

        private ICommand _cancelBPOProcessCommand;
        public ICommand CancelBPOProcessCommand
        {
            get { return _cancelBPOProcessCommand; }
            set
            {
                if (Equals(_cancelBPOProcessCommand, value))
                {
                    return;
                }

                _cancelBPOProcessCommand = value;
                OnPropertyChanged(nameof(CancelBPOProcessCommand));
            }
        }

        /// <summary>
        /// Photo chosen to reconcile a bank movement. When both are set, SaveExpense uses it in
        /// preference to _pdfDataByteArray.
        /// </summary>
        private MediaPickerArgs _mediaPickerArgsExpenseToConciliate;

        /// <summary>
        /// The same collection instance is handed to SelectExpenseToConcilieViewModel as
        /// Justificant. DoConventionalReconciliation later reads its first item, so whatever ends
        /// up in this instance drives the manual conciliation.
        /// </summary>
        private ObservableCollection<Expense> _expenseToReConcilie;
        public ObservableCollection<Expense> ExpenseToReConcilie
        {
            get => _expenseToReConcilie;
            set
            {
                if (Equals(ExpenseToReConcilie, value))
                {
                    return;
                }

                _expenseToReConcilie = value;

                OnPropertyChanged(nameof(ExpenseToReConcilie));
            }
        }

        /// <summary>
        /// Kept after the manual selection command so SetNotificationArea can tell whether a
        /// justificant has been chosen.
        /// </summary>
        ConcilieExpenseParameters _parameters;
        /// <summary>
        /// Raw bytes of the picked PDF. AddPdfToReconcile sets it from the file picker. SaveExpense
        /// uploads it when a reconciliation preview is attached and no photo is pending.
        /// </summary>
        byte[] _pdfDataByteArray;

        #endregion

        /// <summary>
        /// Shared dependencies go to the base class and the rest are stored here. The constructor
        /// then creates every command and subscribes to synchronization messages, so the view model
        /// reacts to sync events from construction on, before any expense is loaded.
        /// </summary>
        public ExpenseViewModel(
            IMediaPicker mediaPicker,
            ICategoryRepository categoryRepository,
            ICurrencyRepository currencyRepository,
            IPaymentTypeRepository paymentTypeRepository,
            IExpenseManager expenseManager,
            IReportRepository reportRepository,
            IReportToReviewRepository reportToReviewRepository,
            IDynamicFieldViewModelFactory dynamicFieldViewModelFactory,
            IProfileManager profileManager,
            IReportToReviewManager reportToReviewManager,
            IReportManager reportManager,
            IProjectRepository projectRepository,
            IConnectivityManager connectivityManager, 
            IExpenseService expenseService,
            ISynchronizer syncronizer,
            IExpenseRepository expenseRepository, 
            ICapturesManager capturesManager,
            IImageRepository imageRepository,
            ICustomVATRateRepository customVATRateRepository,
            ICustomVATRateCategoryRepository customVATRateCategoryRepository,
            ICustomVATRateAmountRepository customVATRateAmountRepository,
            ICustomVATRatePeriodRepository customVATRatePeriodRepository,
            ICustomVATManager customVATManager,
            ICategoryManager categoryManager,
            ITimeHandler timeHandler,
            IDynamicFieldManager dynamicFieldManager,
            IImageManager imageManager,
            IPdfRender pdfRender,
            IPaymentTypeManager paymentTypeManager,
            IMileageManager mileageManager, 
            IDynamicFieldValueManager dynamicFieldValueManager, 
            IDynamicFieldViewModelManager dynamicFieldViewModelManager
            ) : base(categoryRepository, paymentTypeRepository, reportRepository,
                reportToReviewRepository, dynamicFieldViewModelFactory, 
                profileManager, reportManager, reportToReviewManager, projectRepository, 
                categoryManager, dynamicFieldManager, paymentTypeManager, 
                expenseManager, mileageManager, dynamicFieldValueManager, dynamicFieldViewModelManager)
        {
            _currencyRepository = currencyRepository;
            _connectivityManager = connectivityManager;
            _expenseService = expenseService;
            _synchronizer = syncronizer;
            _expenseRepository = expenseRepository;
            _mediaPicker = mediaPicker;
            _capturesManager = capturesManager;
            _imageRepository = imageRepository;
            // Goes through the private property, so the initial value also raises a change
            // notification.
            _firstTime = true;
            _customVATRateRepository = customVATRateRepository;
            _customVATRateAmountRepository = customVATRateAmountRepository;
            _customVATRateCategoryRepository = customVATRateCategoryRepository;
            _customVATRatePeriodRepository = customVATRatePeriodRepository;
            _customVATManager = customVATManager;
            _imageManager = imageManager;
            _pdfRender = pdfRender;
            _timeHandler = timeHandler;

            ExpenseToReConcilie = new ObservableCollection<Expense>();

            // Initial value only. LoadData sets it to false and then recomputes it from the loaded
            // expense's ImagePath.
            HasImage = true;

            // Command runs the async lambda fire-and-forget and does not wait for it to finish.
            // That is why SaveExpense relies on CanSaveExpense to block repeated taps.
            SaveExpenseCommand = new Command(async () =>
            {
                await SaveExpense();
            });

            DeleteExpenseCommand = new Command(async () =>
            {
                await DeleteExpense();
            });

            ShowItemsToMergeCommand = new Command(async () =>
            {
                await ShowItemsToMerge();
            });

            AddJustifyingCommand = new Command(AddJustifyng);
            ShowImageCommand = new Command(ShowImage);
            EditCustomVatCommand = new Command(EditCustomVat);
            OnUnfocusDatePickerCommand = new Command(UnfocusDatePicker);
            OnUnfocusTotalEntryCommand = new Command(UnfocusTotalEntry);

            RemoveCaptureToConciliateCommand = new Command(async () =>
            {
                await RemoveImageToConciliate();
            });
            
            AddCaptureToConciliateCommand = new Command(async () =>
            {
                await CaptureImageToConciliate();
            });
            
            AddPdfToConciliateCommand = new Command(async () =>
            {
                await AddPdfToReconcile();
            });
            
            CancelBPOProcessCommand = new Command(CancelBPOProcess);

            // Closes the source-selector modal, counts a pending capture and subscribes
            // CaptureImage and CancelCapture before starting the camera, so the result reaches
            // this view model. IsBusy stays true until one of those handlers clears it.
            ImageSourceSelectorTakeCaptureCommand = new Command(async () =>
            {
                ModalType = FloatingModalTypeEnum.None;

                if (_mediaPicker != null)
                {
                    _capturesManager.IncreasePendingCapturesCounter();
                    _mediaPicker.OnMediaCaptured += CaptureImage;
                    _mediaPicker.OnMediaCanceled += CancelCapture;

                    IsBusy = true;
                    
                    await _mediaPicker.CapturePicture();
                }
            });

            // Same flow as taking a capture, but opens the gallery picker. It shares the same
            // handlers, counter and busy flag.
            ImageSourceSelectorPickCaptureCommand = new Command(async () =>
            {
                ModalType = FloatingModalTypeEnum.None;

                if (_mediaPicker != null)
                {
                    _capturesManager.IncreasePendingCapturesCounter();
                    _mediaPicker.OnMediaCaptured += CaptureImage;
                    _mediaPicker.OnMediaCanceled += CancelCapture;

                    IsBusy = true;
                    
                    await _mediaPicker.PickPicture();
                }
            });

            // Starts a fresh selection collection each time, so an earlier choice does not carry
            // over. The parameters are kept in _parameters for SetNotificationArea and then passed
            // to the selection page.
            ImageSourceSelectorManuallyCommand = new Command(async () =>
            {
                ModalType = FloatingModalTypeEnum.None;
                ExpenseToReConcilie = new ObservableCollection<Expense>();

                _parameters =
                    new ConcilieExpenseParameters()
                    {
                        ExpenseToConcilie = ExpenseData as Expense,
                        Justificant = ExpenseToReConcilie
                    };
                await Navigation.PushAsync<SelectExpenseToConcilieViewModel, ConcilieExpenseParameters>(_parameters);
            });

            UndoConciliationCommand = new Command(async () =>
            {
                await UndoConciliation();
            });

            SaveBankMovementWithoutJustifyCommand = new Command(SaveBankMovementWithoutJustify);
            AddCaptureToCurrentBankMovementCommand = new Command(async () =>
            {
                await AddCaptureToCurrentBankMovement();
            }); 
            
            AddCaptureToCurrentBankMovementLaterCommand = new Command(async () =>
            {
                await AddCaptureToCurrentBankMovementLater();
            });

            AcceptSaveBankMovementWithCommentsCommand = new Command(async () =>
            {
                await AcceptSaveBankMovementWithComments();
            });
                        
            // Resets the capture and attachment state so a new instance starts with no pending
            // photo, PDF or handled paths.
            _notificationAreaElements = new List<NotificationAreaElement>();
            _capturedExpenses = new List<string>();
            _mediaPickerArgsExpenseToConciliate = null;
            _pdfDataByteArray = null;
            
            Subscriptions();
        }

        /// <summary>
        /// async void because it is an event handler. It detaches both picker handlers first so a
        /// later picker use from another flow does not reach this method. It stores the capture as
        /// a ConcilationReceipt for the current expense and then rebuilds the banners, which can
        /// turn the need-receipt banner into the pending-upload one.
        /// </summary>
        private async void CaptureImage(object sender, MediaPickerArgs mediaPickerArgs)
        {
            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= CaptureImage;
                _mediaPicker.OnMediaCanceled -= CancelCapture;
            }

            await _capturesManager.SaveCapture(mediaPickerArgs, ImageType.ConcilationReceipt, ExpenseData);
            SetNotificationArea();

            IsBusy = false;
        }

        /// <summary>
        /// Undoes the pending-capture increment made by the selector commands, detaches both
        /// handlers and re-enables saving. The counter is decreased only when the picker is still
        /// present.
        /// </summary>
        private void CancelCapture(object sender, object e)
        {
            ModalType = FloatingModalTypeEnum.None;

            if (_mediaPicker != null)
            {
                _mediaPicker.OnMediaCaptured -= CaptureImage;
                _mediaPicker.OnMediaCanceled -= CancelCapture;

                _capturesManager.DecreasePendingCapturesCounter();
            }

            CanSaveExpense = true;
            IsBusy = false;
        }

        /// <summary>
        /// Refreshes when a Report or Expense entity finishes synchronizing, or when a sync group
        /// whose name contains "expense" or "report" finishes. The match is an ordinal,
        /// case-sensitive substring test, and a null group is ignored.
        /// </summary>
        private void Subscriptions()
        {
            this.SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                if (msg.EntityType == typeof(Entities.Report) || msg.EntityType == typeof(Entities.Expense))
                {
                    RefreshData();
                }
            });

            this.SubscribeToEvent<SynchronizationFinished>(msg =>
            {
                if ((msg.Group?.Contains("expense") ?? false) || (msg.Group?.Contains("report") ?? false))
                {
                    RefreshData();
                }
            });
        }

        /// <summary>
        /// Only stores the parameters. Loading happens later in OnActivated through the base class
        /// and LoadData.
        /// </summary>
        public void Initialize(ExpenseParameters parameters)
        {
            ExpenseParameters = parameters;
        }

        /// <summary>
        /// Masters must load before LoadData, because LoadData resolves currency, payment method,
        /// category, project and report by id in those lists. Saving is re-enabled afterwards.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();

            LoadMasters();
            LoadData();

            CanSaveExpense = true;
        }

        /// <summary>
        /// Recomputes the VAT total on every appearance, for example after returning from the
        /// custom VAT page. The explicit notification forces a refresh even when the setter skipped
        /// an unchanged value.
        /// </summary>
        public override void OnAppearing()
        {
            if (ExpenseData != null)
            {
                TotalRate = _customVATManager.CalcTotalRate(ExpenseData as Expense, GetAmountDecimal());
                OnPropertyChanged(nameof(TotalRate));
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Emptying the handled-path list lets a capture that reuses an earlier file path be
        /// accepted the next time the page is used.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            Analytics.TrackEvent("App - Expense - Detail - Back");
            _capturedExpenses = new List<string>();
        }

        /// <summary>
        /// async void. It awaits only the image download, so the editability rules and the closing
        /// notifications run after that download completes. UserProfile is read first, so
        /// LoadMasters must have loaded it.
        /// </summary>
        public async void LoadData()
        {
            HasImage = false;
            ExpensePageTitle = LiteralsHelper.GetLiteral("ManualExpensePage_Title");
            _useInternalCamera = UserProfile.HaveToUseInternalCamera && Device.RuntimePlatform == Device.Android;

            if (ExpenseData == null)
            {
                // New expense: it starts with the profile's default currency, a MinValue date so
                // HasDate is false, and every field editable.
                ExpenseData = new Expense();

                if (UserProfile != null && UserProfile.CurrencyId != 0)
                {
                    var userSetCurrency = Currencies.FirstOrDefault(x => x.Id == UserProfile.CurrencyId);

                    if (userSetCurrency != null)
                    {
                        SelectedCurrencyStr = userSetCurrency.Name;
                    }
                }

                ExpenseData.Date = DateTime.MinValue;

                IsNewExpense = true;

                OnPropertyChanged(nameof(CanDelete));
                IsInvoiceNumberEditable = IsTINEditable = IsProviderEditable = IsCurrencyEditable = IsAmmountEditable = IsDateEditable = true;

                if (UserProfile != null && UserProfile.PaymentTypeId != 0)
                {
                    var userSetPaymentType = PaymentMethods.FirstOrDefault(x => x.Id == UserProfile.PaymentTypeId);

                    if (userSetPaymentType != null)
                    {
                        SelectedPaymentMethodInt = userSetPaymentType.Id;
                        IsEmptyPaymentMehtod = false;
                    }
                }

                // With exactly one payment method, that method is selected even when the profile
                // has no default.
                if (PaymentMethods != null && PaymentMethods.Count() == 1)
                {
                    SelectedPaymentMethodInt = PaymentMethods.FirstOrDefault().Id;
                    IsEmptyPaymentMehtod = false;
                }

                // With exactly one category, it is preselected. Otherwise dynamic fields are
                // loaded with a null category and id 0.
                if (Categories != null && Categories.Count() == 1)
                {
                    SelectedCategoryStr = Categories.FirstOrDefault().Name;
                    IsEmptySelectedCategory = false;
                }
                else
                {
                    LoadDynamicFields(null, 0);
                }
            }
            else
            {
                // An existing expense counts as having an image when it has a stored ImagePath.
                HasImage = !string.IsNullOrEmpty((ExpenseData as Expense).ImagePath);

                UUID = (ExpenseData as Expense).UUID;
                UUIDVisible = !String.IsNullOrEmpty(UUID);

                GetRealTimeReconciliationInfo();

                // Formats with "0.00#" in the profile culture. For example 12.5 becomes "12.50"
                // and 3.125 becomes "3.125". Zero becomes an empty string so the entry shows its
                // placeholder.
                AmmountStr = ExpenseData.Ammount != 0
                    ? ExpenseData.Ammount.GetValueOrDefault().ToString("0.00#", _profileManager.GetCultureInfo())
                    : "";
                _originalAmmountStr = AmmountStr;
                FinalAmountInAdminCurrency = SelectedReport != null ? (ExpenseData as Expense)?.FinalAmmountStr ?? string.Empty : string.Empty;
                _originalFinalAmmountStr = FinalAmountInAdminCurrency;

                // Stored dates on or before 1900 are normalized to MinValue. The assignment goes
                // through the Date setter and its report-period check; on rejection the setter
                // falls back to the day part of the stored date.
                Date = (ExpenseData.Date ?? DateTime.MinValue) > new DateTime(1900, 1, 1) ? ExpenseData.Date.Value : DateTime.MinValue;

                PaymentType paymentType = null;

                Project project = null;

                if (ExpenseData.PaymentTypeId.HasValue && PaymentMethods != null)
                {
                    paymentType = PaymentMethods.FirstOrDefault(x => x.Id == ExpenseData.PaymentTypeId);
                }

                if (ExpenseData.ProjectId.HasValue && Projects != null)
                {
                    project = Projects.FirstOrDefault(x => x.Id == ExpenseData.ProjectId);
                }

                var currency = Currencies.FirstOrDefault(x => x.Id == (ExpenseData as Expense).CurrencyId);
                var report = Reports.FirstOrDefault(x => x.ExternalId == ExpenseData.ReportId);

                // The original name is recorded before the selection, so SelectedCurrencyChanged
                // sees the loaded currency as unchanged and restores the loaded final amount.
                if (currency != null)
                {
                    _originalSelectedCurrencyStr = currency.Name;
                    SelectedCurrencyStr = currency.Name;
                }

                FillExpenseWithCategory();

                if (paymentType != null)
                {
                    SelectedPaymentMethodInt = paymentType.Id;
                }
                else
                {
                    // A payment type id that is not in the loaded list is still selected as the
                    // raw stored id, or 0 when there is none.
                    SelectedPaymentMethodInt = ExpenseData.PaymentTypeId ?? 0;
                }

                if (project != null)
                {
                    SelectedProjectStr = project.Name;
                }
                else
                {
                    SelectedProjectStr = "";
                }

                // Called with the day part of Date before the report name is chosen.
                LoadReportsPeriods(Date.Date);
                
                if (report != null)
                {
                    SelectedReportStr = report.Name;
                }
                else
                {
                    // A report missing from the loaded list is fetched by id. If it is still
                    // waiting to be added on the server, the report picker is locked.
                    if (ExpenseData.ReportId != null)
                    {
                        report = GetReportById(ExpenseData.ReportId.Value);

                        if (report != null)
                        {
                            this.SelectedReportStr = report.Name;

                            if (report?.SyncState == SynchronizationState.PendingAdd)
                            {
                                IsReportEditable = false;
                            }
                        }
                    }
                }
                
                IsNewExpense = false;

                // Downloads the image only when the network is available. Offline, the bundled
                // "image_disconnected" placeholder is shown instead.
                if (HasImage)
                {
                    if (_connectivityManager.IsNetworkAvailable)
                    {
                        DetailImage = await _expenseManager.GetExpenseImage((ExpenseData as Expense));
                    }
                    else
                    {
                        DetailImage = ImageSource.FromFile("image_disconnected");
                    }
                }

                // A pending expense locks provider, date, TIN and invoice number. The amount can
                // only be narrowed here, so an earlier false stays false.
                IsInvoiceNumberEditable = IsTINEditable = IsProviderEditable = IsDateEditable = IsPending == false;
                IsAmmountEditable = IsAmmountEditable && !IsPending;

                // Image-backed expense: in ReadyToSend without edit permission, date and amount
                // are locked. In partial-OCR or metadata states without edit permission, only the
                // blank ones reopen. For example, an amount of 25 read with no date leaves the
                // date editable and the amount locked.
                if (HasImage)
                {
                    if (ExpenseData.State == ExpenseStateEnum.ReadyToSend
                        && !UserProfile.CanEditExpense)
                    {
                        IsDateEditable = IsAmmountEditable = false;
                    }

                    if (ExpenseData.State == ExpenseStateEnum.ValidatingPartially || ExpenseData.State == ExpenseStateEnum.NeedMetadata)
                    {
                        if (!UserProfile.CanEditExpense)
                        {
                            IsDateEditable = ExpenseData.Date == DateTime.MinValue;
                            IsAmmountEditable = ExpenseData.Ammount == 0;
                        }
                    }
                }

                // Review with edit rights: the amount is editable only when
                // SelectedCategory.Ammount is 0. With no category the comparison of null with 0 is
                // false, so the amount stays locked.
                if (ExpenseParameters.IsReview.GetValueOrDefault(false) && ExpenseParameters.CanEdit.GetValueOrDefault(false))
                {
                    IsAmmountEditable = SelectedCategory?.Ammount == 0;
                    IsDateEditable = true;
                }
                
                UserProfile = _profileManager.GetActiveProfile();

                // With report periods on the profile, the report picker is hidden while the
                // expense is pending or partially validating.
                if (UserProfile != null && UserProfile.HasReportsGaldetecPeriods)
                {
                    if (IsPending || ExpenseData.State == ExpenseStateEnum.ValidatingPartially)
                    {
                        ReportsVisible = false;
                    }
                }

                // Sums the stored VAT rate amounts and formats them with two decimals in the
                // profile culture. For example 2.1 and 0.5 give "2.60".
                TotalRate = ExpenseData.CustomVATRateAmounts.ToList()
                    .Sum(x => x.Amount).ToString("0.00", _profileManager.GetCultureInfo());

                // The rules from here on run in order and later ones win. The UUID lock comes
                // first, then the bank-movement or reconciled lock. A reconciled partial-OCR
                // expense then reopens a blank TIN or invoice number, reconciled with edit
                // permission reopens the provider, and the expense-type lock runs last.
                if (UUIDVisible)
                {
                    IsDateEditable = IsAmmountEditable = IsCurrencyEditable = IsProviderEditable = false;
                }

                if (IsBankMovement || ExpenseIsReconciled)
                {
                    IsDateEditable = IsCurrencyEditable = IsAmmountEditable = IsTINEditable = IsInvoiceNumberEditable = IsPaymentMethodEditable = IsProviderEditable = false;
                }

                if (ExpenseIsReconciled && ExpenseData.State == ExpenseStateEnum.ValidatingPartially)
                {
                    IsTINEditable = string.IsNullOrWhiteSpace(ExpenseTIN);
                    IsInvoiceNumberEditable = string.IsNullOrWhiteSpace(ExpenseInvoiceNumber);
                }

                if (ExpenseIsReconciled && UserProfile.CanEditExpense)
                {
                    IsProviderEditable = true;
                }

                if (BlockExpenseFieldsByExpenseType(ExpenseData))
                {
                    IsDateEditable =
                        IsCurrencyEditable = 
                        IsAmmountEditable = 
                        IsPaymentMethodEditable = 
                        IsProviderEditable =
                        IsCategoryEditable = false;
                }
                
                SetNotificationArea();
            }

            // These computed properties read the expense and the profile, so they are raised
            // explicitly once both are final.
            OnPropertyChanged(nameof(CanEdit));
            OnPropertyChanged(nameof(CanDelete));
            OnPropertyChanged(nameof(CanMultiCapture));
            OnPropertyChanged(nameof(ExpenseTIN));
            OnPropertyChanged(nameof(ExpenseInvoiceNumber));
            OnPropertyChanged(nameof(TINVisible));
            OnPropertyChanged(nameof(InvoiceNumberVisible));
            OnPropertyChanged(nameof(IsCancelBPOProcessVisible));
            OnPropertyChanged(nameof(IShowDataButtonVisible));
            IsFirstTime = false;
        }

        /// <summary>
        /// Works only for saved expenses (Id non-zero). ExternalId and SyncState are always copied.
        /// The remaining fields are skipped when the refreshed state is Pending while the local
        /// state is TransactionCancelled, which keeps the cancellation set by CancelBPOProcess and
        /// the fields it reopened.
        /// </summary>
        private void RefreshData()
        {
            if (ExpenseData.Id != 0)
            {
                var refreshedExpense = _expenseManager.GetExpense(ExpenseData.Id);

                if (refreshedExpense != null)
                {
                    var previousState = ExpenseData.State;
                    ExpenseData.ExternalId = refreshedExpense.ExternalId;
                    ExpenseData.SyncState = refreshedExpense.SyncState;

                    if (refreshedExpense.State != ExpenseStateEnum.Pending || previousState != ExpenseStateEnum.TransactionCancelled)
                    {
                        ExpenseData.State = refreshedExpense.State;
                        ExpenseData.Provider = refreshedExpense.Provider;
                        ExpenseData.Date = refreshedExpense.Date;
                        // Assigned through the properties rather than on the model, so their
                        // bindings are notified.
                        ExpenseInvoiceNumber = refreshedExpense.InvoiceNumber;
                        ExpenseTIN = refreshedExpense.TIN;

                        // The amount entry is rewritten only when the synchronized amount actually
                        // differs, leaving the current text untouched otherwise.
                        if (ExpenseData.Ammount != refreshedExpense.Ammount)
                        {
                            ExpenseData.Ammount = refreshedExpense.Ammount;
                            SetAmmount(ExpenseData.Ammount);
                        }
                    }

                    if (ExpenseData.Date != null && ExpenseData.Date != DateTime.MinValue)
                    {
                        Date = ExpenseData.Date.Value;
                    }

                    // Only a state transition on an image-backed expense into partial OCR or
                    // metadata reopens fields, and only the blank ones. Here the edit permission
                    // is not consulted.
                    if (HasImage && previousState != ExpenseData.State)
                    {
                        if (ExpenseData.State == ExpenseStateEnum.ValidatingPartially || ExpenseData.State == ExpenseStateEnum.NeedMetadata)
                        {
                            IsDateEditable = ExpenseData.Date == DateTime.MinValue;
                            IsAmmountEditable = ExpenseData.Ammount == 0;
                            IsProviderEditable = string.IsNullOrEmpty(ExpenseData.Provider);
                            IsTINEditable = string.IsNullOrEmpty((ExpenseData as Expense).TIN);
                            IsInvoiceNumberEditable = string.IsNullOrEmpty((ExpenseData as Expense).InvoiceNumber);
                        }
                    }

                    OnPropertyChanged(nameof(ExpenseData));
                    OnPropertyChanged(nameof(ExpenseTIN));
                    OnPropertyChanged(nameof(ExpenseInvoiceNumber));
                    SetNotificationArea();
                }
            }
        }

        /// <summary>
        /// Profiles with a certificate get the selector without the gallery option; all others get
        /// the full selector.
        /// </summary>
        private void AddJustificant()
        {
            if (UserProfile.HasCert)
            {
                ModalType = FloatingModalTypeEnum.ImageSourceSelectorWithoutGallery;
            }
            else
            {
                ModalType = FloatingModalTypeEnum.ImageSourceSelector;
            }
        }

        /// <summary>
        /// Rebuilds the currency list and the picker items together in repository order, keeping
        /// only entries that are not removed and belong to the current user. Review mode loads
        /// reports, categories, subcategories, projects and payment types for the reviewed user and
        /// report instead of the current user.
        /// </summary>
        private void LoadMasters()
        {
            var data = new ObservableCollection<ExtendedPickerModel>();
            Currencies = new List<Currency>();
            
            var currencies = _currencyRepository.Select(x => !x.IsRemoved
                                                             && x.IdProfile == CurrentUserId);
            if (currencies != null)
            {
                foreach (var currency in currencies)
                {
                    Currencies.Add(currency);
                    data.Add(new ExtendedPickerModel(currency.Id, currency.Name, currency.Hits));
                }
            }
            CurrenciesStr = data;
            
            if (ExpenseParameters != null && ExpenseParameters.IsReview.HasValue &&
                ExpenseParameters.IsReview.Value == true)
            {
                LoadReportsToReview(ExpenseParameters.ReportExternalId);
                LoadCategoriesToReview(ExpenseParameters.UserId);
                LoadSubCategoriesToReview(ExpenseParameters.UserId);
                LoadProjectToReview(ExpenseParameters.UserId);
                LoadPaymentTypesToReview(ExpenseParameters.UserId);
            }
            else
            {
                LoadReports();
                LoadCategories();
                LoadSubCategories();
                LoadProjects();
                LoadPaymentTypes();
            }

            // The profile is loaded here only if the base class has not already set it.
            if (UserProfile == null)
            {
                UserProfile = _profileManager.GetActiveProfile();
            }
        }

        /// <summary>
        /// Casting a null ExpenseData succeeds, and the null check comes before any member is read.
        /// The bin shows for a non-bank-movement expense that is unreconciled, or reconciled inside
        /// a report. The expense must be in one of the listed states, with Pending accepted only
        /// inside a report, and the parameters must be present and must not forbid removal.
        /// </summary>
        protected override bool CanShowBin()
        {
            Expense expense = (Expense) ExpenseData;
            if (ExpenseData != null && !expense.IsBankMovement && 
                (!expense.IsReconciled || (expense.IsReconciled && ExpenseData.ReportId.GetValueOrDefault() != 0)))
            {
                if (ExpenseData.State == ExpenseStateEnum.ValidatingPartially
                    || ExpenseData.State == ExpenseStateEnum.NeedMetadata
                    || ExpenseData.State == ExpenseStateEnum.ReadyToSend
                    || ExpenseData.State == ExpenseStateEnum.Error
                    || (ExpenseData.State == ExpenseStateEnum.Pending && ExpenseData.ReportId.GetValueOrDefault() != 0))
                {
                    return ExpenseParameters != null && (ExpenseParameters.CanRemove ?? true);
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the expense by repository id from the parameters. Without parameters ExpenseData
        /// is left as it was.
        /// </summary>
        protected override void LoadFromParameters()
        {
            if (ExpenseParameters != null)
            {
                ExpenseData = _expenseManager.GetExpense(ExpenseParameters.RepositoryId);
                ExpenseExternalId = ExpenseData?.ExternalId;
            }
        }

        /// <summary>
        /// Loads every payment type when the expense may need a real-time one, otherwise the list
        /// without real-time reconcilable types.
        /// </summary>
        protected override void LoadPaymentTypes(int userId = 0)
        {
            IEnumerable<PaymentType> paymentTypes = NeedToLoadRealTimePaymentTypes()
                ? _paymentTypeManager.GetAllPaymentTypesByUserId(userId)
                : _paymentTypeManager.GetPaymentTypesWithoutRealTimeReconcilableTypesByUserId(userId, true);

            CleanPaymentTypes(paymentTypes, false);
        }

        /// <summary>
        /// Returns true for real-time, reconciled or bank-movement expenses, for any expense with
        /// an image, and for imageless expenses whose origin is Mobile. A null expense gives false.
        /// For example, an imageless expense from another origin gets the reduced list.
        /// </summary>
        protected override bool NeedToLoadRealTimePaymentTypes()
        {
            bool expenseNeedRealTimePaymentTypes = false;
            if (ExpenseData != null)
            {
                Expense expense = ExpenseData as Expense;
                if (expense.IsRealTimeReconcilable ||
                    expense.IsReconciled ||
                    expense.IsBankMovement ||
                    !string.IsNullOrWhiteSpace(expense.ImagePath) ||
                    (string.IsNullOrWhiteSpace(expense.ImagePath) &&
                     expense.ExpenseOriginId == (int) ExpenseOriginEnum.Mobile))
                {
                    expenseNeedRealTimePaymentTypes = true;
                }
            }

            return expenseNeedRealTimePaymentTypes;
        }

        /// <summary>
        /// Drops per-diem-only, KM-only and mileage-defaults-only categories from both the parent
        /// list and the full user list before merging. The empty-selection flag is set in every
        /// case, even when the input is null.
        /// </summary>
        protected override void CleanCategories(IEnumerable<Category> userParentCategories)
        {
            Categories = new List<Category>();

            if (userParentCategories != null)
            {
                bool review = ExpenseParameters != null && ExpenseParameters.IsReview.GetValueOrDefault();
                var allUserCategories = GetAllUserCategories(review);
                userParentCategories = userParentCategories.Where(i =>
                    !i.OnlyPerDiem && !i.OnlyKM && !i.MileageDefaultsOnly);
                allUserCategories = allUserCategories.Where(i =>
                    !i.OnlyPerDiem && !i.OnlyKM && !i.MileageDefaultsOnly);
                
                var categories = AddPendingParentCategories(allUserCategories, userParentCategories, userParentCategories);

                FillCategoriesPicker(categories);
            }

            IsEmptySelectedCategory = true;
        }

        /// <summary>
        /// HasSubCategories needs both a selected category and at least one matching child.
        /// ValidateExpense relies on it to require a subcategory.
        /// </summary>
        protected override void CleanSubCategories(IEnumerable<Category> userSubCategories)
        {
            SubCategories = new List<Category>();

            if (userSubCategories != null && SelectedCategory != null)
            {
                var subCategories = GetSubCategories(userSubCategories, SelectedCategory.Id);

                FillSubCategoriesPicker(subCategories);
            }

            HasSubCategories = SelectedCategory != null && SubCategories.Any();
        }

        /// <summary>
        /// Keeps only the children of the given parent, excluding the same per-diem and
        /// mileage-only kinds that CleanCategories removes.
        /// </summary>
        protected override IEnumerable<Category> GetSubCategories(IEnumerable<Category> categories, int selectedCategoryId)
        {
            return categories.Where(x => !x.OnlyKM && !x.MileageDefaultsOnly && !x.OnlyPerDiem && x.IdParentCategory == selectedCategoryId);
        }

        /// <summary>
        /// A top-level match shows that category's name. Otherwise the id is tried as a
        /// subcategory, which selects parent and child and loads VAT rates for the child, or for 0.
        /// With no match at all the stored category text is shown and the currency unlocked. With
        /// no category the picker is empty and the currency editable.
        /// </summary>
        protected override void FillExpenseWithCategory()
        {
            if (ExpenseData.CategoryId != null)
            {
                var matchedCategory = Categories.FirstOrDefault(x => x.Id == ExpenseData.CategoryId);

                if (matchedCategory == null)
                {
                    var subCategory = GetSubCategoryByExpenseCategoryId();

                    if (subCategory != null)
                    {
                        matchedCategory = FillSelectedCategoryAndSubCategory(subCategory);

                        if (SelectedSubCategory != null)
                        {
                            LoadCustomVATRates(SelectedSubCategory.Id);
                        }
                        else
                        {
                            LoadCustomVATRates(0);
                        }
                    }
                    else if (ExpenseData.CategoryId != null && matchedCategory == null && subCategory == null)
                    {
                        SelectedCategoryStr = !string.IsNullOrEmpty(ExpenseData.Category) ? ExpenseData.Category : string.Empty;
                        IsCurrencyEditable = true;
                    }
                }
                else
                {
                    SelectedCategoryStr = GetCategoryStr(matchedCategory.Id);
                }
            }
            else
            {
                SelectedCategoryStr = "";
                IsCurrencyEditable = true;
            }
        }

        /// <summary>
        /// Works only for a category without subcategories. It takes the profile master's
        /// rate-category links for that category whose rate has a period starting no later than the
        /// current UTC date. Stored amounts are then reloaded or recalculated, and the total is
        /// refreshed. For any other category only the visibility flag changes.
        /// </summary>
        public override void LoadCustomVATRates(int? categoryId = null)
        {
            if (categoryId == null)
            {
                categoryId = GetSelectedCategoryId();
            }

            if (categoryId != null && !_categoryManager.HasAnySubCategory(UserProfile.IdMaster, categoryId.Value))
            {
                CustomVATRateCategory customVATRateCategoryDefault = null;
                HasCustomVATRateCategory = true;

                var customVATRateCategoryList = _customVATRateCategoryRepository.Select(x =>
                    x.IdProfile == UserProfile.IdMaster
                    && x.CategoryId == categoryId &&
                    _customVATRatePeriodRepository.Select(y => y.CustomVATRateId ==
                                                               x.CustomVATRateId).Any(z => z.StartDate <=
                        _timeHandler.GetUTCDate()));

                switch (customVATRateCategoryList.Count())
                {
                    case 0:
                        HasCustomVATRateCategory = false;
                        // No applicable rate: a VATExempt of true becomes false, while false and
                        // null stay as they are.
                        ExpenseData.VATExempt = ExpenseData.VATExempt == true ? false : ExpenseData.VATExempt;
                        break;
                    case 1:
                        // One rate: the title is the rate name plus the percentage of the period
                        // in force at Date. For example a rate named VAT at 21 shows "VAT 21%".
                        var customVATRate = _customVATRateRepository.FirstOrDefault(x =>
                            x.Id == customVATRateCategoryList.First().CustomVATRateId);

                        VatRateTitleStr = customVATRate.Name + " " +
                                          _customVATManager.GetPeriodFromDate(customVATRate.Id, Date).Percentage +
                                          "%";
                        customVATRateCategoryDefault =
                            customVATRateCategoryList.FirstOrDefault(x => x.Default);

                        break;
                    default:
                        // Several rates get a generic title. The default link is still taken from
                        // the ones marked Default.
                        VatRateTitleStr = LiteralsHelper.GetLiteral("InternationalVAT_VariousTaxes");
                        customVATRateCategoryDefault =
                            customVATRateCategoryList.FirstOrDefault(x => x.Default);
                        break;
                }

                VatRateTitleStr += (UserProfile.CustomVATsRequiredInfo ? " *" : string.Empty);

                var decimalAmount = GetAmountDecimal();
                // The amounts are cleared first. The branches below either put the stored list
                // back or recalculate it, and one of them always runs.
                ExpenseData.CustomVATRateAmounts.Clear();

                var customVATCategoryListIds = customVATRateCategoryList.Select(x => x.CustomVATRateId);
                var customVATRateAmountList = _customVATRateAmountRepository.Select(x =>
                        customVATCategoryListIds.Contains(x.CustomVATRateId)
                        && x.ExternalId == ExpenseData.ExternalId)
                    .ToList();

                var recalc = IsVatRatesAmountRecalcNeeded(customVATRateCategoryDefault, customVATRateAmountList,
                    decimalAmount);

                // Reset before the decision. It is restored from the stored expense only when the
                // stored amounts are kept.
                ExpenseData.VATExemptAmount = null;
                
                // Stored amounts are kept when amount and Date match the stored expense and either
                // the category is unchanged or the stored lines do not outnumber the applicable
                // rates. Example: a saved amount of 100 changed to 120 fails this test, and
                // whether it recalculates then depends on IsVatRatesAmountRecalcNeeded.
                bool condition = ExpenseData?.Ammount == decimalAmount 
                    && ExpenseData.Date.GetValueOrDefault(DateTime.MinValue) == Date
                    && ((SelectedCategory != null && SelectedCategory.Id == ExpenseData.CategoryId) || (customVATRateAmountList.Any() &&
                    customVATRateAmountList.Count() <= customVATCategoryListIds.Count()));
                
                if (condition || !recalc)
                {
                    ExpenseData.CustomVATRateAmounts = customVATRateAmountList;
                    ExpenseData.VATExemptAmount = _expenseManager.GetExpense(ExpenseParameters?.RepositoryId ?? 0)?.VATExemptAmount;
                }
                else if (recalc)
                {
                    // recalc being true guarantees a non-null default link, so reading its
                    // CustomVATRateId here cannot hit a null.
                    _customVATManager.CalcDefaultCustomVatRate(ExpenseData as Expense,
                        Date,
                        customVATRateCategoryDefault.CustomVATRateId,
                        decimalAmount);
                }

                TotalRate = _customVATManager.CalcTotalRate(ExpenseData as Expense, GetAmountDecimal());
            }

            // Visible only when custom VATs are both active and enabled and the category has
            // applicable rates.
            CustomVatVisible = CustomVATsActive && CustomVATsEnabled && HasCustomVATRateCategory;
        }

        /// <summary>
        /// Runs only while OCR fields are editable. Priority is the subcategory currency, then the
        /// category currency, then the profile currency if the expense has none. Otherwise the
        /// current currency stays. Example: subcategory currency 0 and category currency 3 select
        /// currency 3.
        /// </summary>
        protected override void SetCurrency()
        {
            if (EditableOCRFields)
            {
                int currencyId;

                if (SelectedSubCategory != null && SelectedSubCategory.CurrencyId != 0)
                {
                    currencyId = SelectedSubCategory.CurrencyId;
                }
                else if (SelectedCategory != null && SelectedCategory.CurrencyId != 0)
                {
                    currencyId = SelectedCategory.CurrencyId;
                }
                else if ((ExpenseData as Expense).CurrencyId == null)
                {
                    currencyId = UserProfile.CurrencyId;
                }
                else
                {
                    return;
                }

                SelectedCurrencyStr = Currencies.FirstOrDefault(x => x.Id == currencyId).Name;
            }
        }

        /// <summary>
        /// An explicit currency id wins. A null id falls back to the category-based rules above.
        /// </summary>
        protected override void SetCurrency(int? currencyId)
        {
            if (EditableOCRFields)
            {
                if (currencyId != null)
                {
                    SelectedCurrencyStr = Currencies.FirstOrDefault(x => x.Id == currencyId).Name;
                }else
                {
                    SetCurrency();
                }
            }
        }

        /// <summary>
        /// After the base class handles the change, the merge button and real-time reconciliation
        /// info are refreshed for the new payment method.
        /// </summary>
        protected override void SelectedPaymentMethodChange(int value)
        {
            base.SelectedPaymentMethodChange(value);
            ShowOrHideButtonForMergeExpensesAndBankMovement();
        }

        /// <summary>
        /// Rebuilds the whole banner list from scratch. The first group is exclusive: validating,
        /// incomplete digital expense, incomplete OCR for non-digital expenses, or missing
        /// metadata. Alerts, conciliation status, rejection, sync status, extra info and
        /// cancellation are then added independently in that order.
        /// </summary>
        private void SetNotificationArea()
        {
            _notificationAreaElements = new List<NotificationAreaElement>();

            if (ExpenseData.State == ExpenseStateEnum.Validating)
            {
                _notificationAreaElements.Add(new NotificationAreaElement {NotificationType = NotificationAreaType.Validating});
            }else if (IsDigitalExpenseWithAllRequiredFieldsIncomplete(ExpenseData))
            {
                _notificationAreaElements.Add(new NotificationAreaElement {NotificationType = NotificationAreaType.IncompleteDigitalExpense, TapActionCommand = new Command(obj =>
                {
                    ModalType = FloatingModalTypeEnum.AlertMessageIncompleteDigitalExpense;
                })});
            }
            else if (ExpenseData.State == ExpenseStateEnum.ValidatingPartially && !IsDigitalExpense(ExpenseData))
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = NotificationAreaType.IncompleteOCR,
                    TapActionCommand = new Command(obj => { ModalType = FloatingModalTypeEnum.AlertMessageIncompleteOCR; })
                });
            }
            else if (ExpenseData.State == ExpenseStateEnum.NeedMetadata)
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = NotificationAreaType.NeedMetadata,
                    TapActionCommand = new Command(obj => { ModalType = FloatingModalTypeEnum.AlertMessageNeedMetadata; })
                });
            }

            if (ExpenseData.HasAlerts)
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    InformationList = FillList(ExpenseData.Alerts.ToList()),
                    NotificationType = NotificationAreaType.ExpenseAlert
                });
            }

            if ((ExpenseData as Expense).IsBankinterConciliation)
            {
                // A linked justificant that exists locally gives a conciliated banner. Tapping it
                // opens that expense in read-only review mode.
                if (!String.IsNullOrEmpty((ExpenseData as Expense).JustificantExternalId))
                {
                    Expense expenseJustificant =
                        _expenseRepository.FirstOrDefault(x =>
                            x.ExternalId == (ExpenseData as Expense).JustificantExternalId);

                    if (expenseJustificant != null)
                    {
                        ExpenseParameters parameters = new ExpenseParameters
                        {
                            CanEdit = false,
                            CanRemove = false,
                            IsReview = true,
                            RepositoryId = expenseJustificant.Id
                        };

                        _notificationAreaElements.Add(new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.Concilied,
                            TapActionCommand = new Command(async obj =>
                            {
                                Analytics.TrackEvent("App - Expense - Detail - TapThumbnail");
                                await Navigation.PushAsync<ExpenseViewModel, ExpenseParameters>(parameters);
                            })
                        });
                    }
                }
                else if (ExpenseData.AttachedImages.Any())
                {
                    // The string path converts implicitly to a file ImageSource. A null path from
                    // an empty attachment yields a null image.
                    var expenseParameters = new ExpenseImageParameters
                    {
                        ExpenseImage = (ImageSource) ExpenseData.AttachedImages.FirstOrDefault()?.ImagePath,
                        Provider = ExpenseData.Provider
                    };

                    // This branch assigns a new list, so entries added earlier in the method are
                    // dropped. Only this conciliated banner and the ones added later remain.
                    _notificationAreaElements = new List<NotificationAreaElement>()
                    {
                        new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.Concilied,
                            TapActionCommand = new Command(async obj =>
                            {
                                await Navigation.PushAsync<ShowImageViewModel, ExpenseImageParameters>(
                                    expenseParameters);
                            })
                        }
                    };
                }
                else if ((ExpenseData as Expense).NeedReceipt)
                {
                    // A receipt image already saved for this expense, or a justificant chosen
                    // through the manual flow, shows the "not uploaded yet" banner. Otherwise a
                    // tappable need-receipt banner opens the source selector.
                    if (_imageRepository.FirstOrDefault(i =>
                            i.EntityId == ExpenseData.Id && i.ImageType == ImageType.ConcilationReceipt) !=
                        null
                        || (_parameters != null && _parameters.Justificant != null && _parameters.Justificant.Any()))
                    {
                        _notificationAreaElements.Add(new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.Pending,
                            Title = LiteralsHelper.GetLiteral("EpensePage_ImageNoUploadYet")
                        });
                    }
                    else
                    {
                        _notificationAreaElements.Add(new NotificationAreaElement
                        {
                            NotificationType = NotificationAreaType.NeedReceipt,
                            TapActionCommand = new Command(obj => { AddJustificant(); })
                        });

                        // For an expense opened from a notification, the camera capture starts
                        // automatically once on the main thread. _firstTime stops repeats on later
                        // rebuilds.
                        if (ExpenseParameters != null && ExpenseParameters.OpenedByNotification && _firstTime)
                        {
                            _firstTime = false;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                ImageSourceSelectorTakeCaptureCommand.Execute(null);
                            });
                        }
                    }
                }
            }

            if (((ExpenseData as Expense)?.RejectedFromReport ?? false))
            {
                // Review mode shows the informational rejection variant instead of the owner's.
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = ExpenseParameters.IsReview.GetValueOrDefault(false)
                        ? NotificationAreaType.RejectedExpenseInfo
                        : NotificationAreaType.RejectedExpense
                });
            }

            // Failed or conflicting syncs get a tappable error banner. Any other state except
            // Synchronized shows a pending-sync banner.
            if (ExpenseData.SyncState == SynchronizationState.PendingError ||
                ExpenseData.SyncState == SynchronizationState.PendingConflict)
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = NotificationAreaType.SyncExpenseAddOrUploadFailed,
                    TapActionCommand = new Command(obj => { ShowMessage(); })
                });
            }
            else if (ExpenseData.SyncState != SynchronizationState.Synchronized)
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = NotificationAreaType.PendingSynchronization
                });
            }

            if (ExpenseParameters != null && !string.IsNullOrEmpty(ExpenseParameters.ExtraInfoBar))
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = NotificationAreaType.Pending, Title = ExpenseParameters.ExtraInfoBar
                });
            }

            if ((ExpenseData as Expense).TransactionCanceled)
            {
                _notificationAreaElements.Add(new NotificationAreaElement
                {
                    NotificationType = NotificationAreaType.TransactionCanceled
                });
            }

            // Publishing the new list instance raises the change notification.
            NotificationAreaElements = _notificationAreaElements;
        }

        private bool IsDigitalExpense(SummarizedExpense expense)
        {
            // Two expense types count as digital. A null type id is compared as 0.
            return new List<int>() {(int) ExpenseTypeEnum.PAYPAL, (int) ExpenseTypeEnum.REVOLUT}.Contains(expense
                .ExpenseTypeId ?? 0);
        }

        private bool BlockExpenseFieldsByExpenseType(SummarizedExpense expense)
        {
            // Three expense types lock the amount-related fields. A null type id fails the > 0
            // test.
            return expense.ExpenseTypeId > 0 &&
                   (expense.ExpenseTypeId == (int) ExpenseTypeEnum.UBER ||
                    expense.ExpenseTypeId == (int) ExpenseTypeEnum.CABIFY ||
                    expense.ExpenseTypeId == (int) ExpenseTypeEnum.INVOICE_TO_ACCOUNT);
        }
        
        /// <summary>
        /// True only for a digital expense with no date (exactly MinValue), no provider and a zero
        /// amount, all three at once. A null date is not MinValue, so it does not count.
        /// </summary>
        private bool IsDigitalExpenseWithAllRequiredFieldsIncomplete(SummarizedExpense expense)
        {
            bool answer = false;

            if (IsDigitalExpense(expense))
            {
                if (expense.Date == DateTime.MinValue && string.IsNullOrWhiteSpace(expense.Provider) &&
                    expense.Ammount == 0)
                {
                    answer = true;
                }
            }

            return answer;
        }

        /// <summary>
        /// Applies only when the selected method is real-time, or the profile has V3 reconciliation
        /// enabled. The state must be ReadyToSend or PendingJustification; otherwise
        /// CanReconcileRealTime is set false and re-notified explicitly.
        /// </summary>
        private void ShowOrHideButtonForMergeExpensesAndBankMovement()
        {
            if ((this.SelectedPaymentMethod?.ConciliationType ?? (int)ConciliationModeEnum.ConventionalReconciliation) == (int) ConciliationModeEnum.RealTimeReconciliation ||
                _profileManager.HasReconciliationV3Enabled())
            {
                if (ExpenseData.State == ExpenseStateEnum.ReadyToSend ||
                    ExpenseData.State == ExpenseStateEnum.PendingJustification)
                {
                    GetRealTimeReconciliationInfo();
                }
                else
                {
                    CanReconcileRealTime = false;
                    OnPropertyChanged(nameof(CanReconcileRealTime));
                }
            }
            else
            {
                CanReconcileRealTime = false;
                OnPropertyChanged(nameof(CanReconcileRealTime));
            }
        }

        /// <summary>
        /// A bank movement lists reconcilable expenses for its payment type and switches the page
        /// title. An unreconciled real-time expense with an image lists bank movements for the
        /// selected method. Example: stored type 4 and selected 7 hide the merge button and ask the
        /// user to save first. In neither case the list is empty and the merge label and button are
        /// left as they were.
        /// </summary>
        private void GetRealTimeReconciliationInfo()
        {
            Expense expense = (ExpenseData as Expense);

            ExpenseIsRealTimeReconcilable = _expenseManager.ExpenseIsRealTimeReconcilable(SelectedPaymentMethod, expense);
            ExpenseIsReconciled = expense.IsReconciled;
            IsBankMovement = expense.IsBankMovement;

            ReconciliableItems = Enumerable.Empty<Expense>();

            if (IsBankMovement)
            {
                ReconciliableItems = _expenseManager.GetReconcilableExpenses(ExpenseData.PaymentTypeId ?? 0);
                LabelMergeComponent = LiteralsHelper.GetLiteral("ExpensePage_MergeCardTransactionWithExpense");
                ExpensePageTitle = LiteralsHelper.GetLiteral("ExpenseDetail_CardTransactionDetail");
                MergeButtonVisible = true;
            }
            else if (ExpenseIsRealTimeReconcilable && !ExpenseIsReconciled &&
                     !string.IsNullOrWhiteSpace(expense.ImagePath))
            {
                ReconciliableItems = _expenseManager.GetReconcilableBankMovements(SelectedPaymentMethod?.Id ?? 0);
                var paymentTypeNotSaved = ExpenseData.PaymentTypeId != SelectedPaymentMethod.Id;
                MergeButtonVisible = !paymentTypeNotSaved;
                LabelMergeComponent =
                    paymentTypeNotSaved
                        ? LiteralsHelper.GetLiteral("ExpensePage_SaveExpenseBeforeMerge")
                        : LiteralsHelper.GetLiteral("ExpensePage_MergeExpenseWithCardTransaction");
            }

            CanReconcileRealTime = ReconciliableItems.Any();
            
            OnPropertyChanged(nameof(LabelMergeComponent));
            OnPropertyChanged(nameof(MergeButtonVisible));
        }
        
        /// <summary>
        /// The comparison is on text, so an original "12.50" and a typed "12.5" count as different
        /// and clear the final amount.
        /// </summary>
        public void RefreshEnvironmentFinalAmount()
        {
            if (AmmountStr == _originalAmmountStr)
            {
                FinalAmountInAdminCurrency = _originalFinalAmmountStr;
            }
            else
            {
                FinalAmountInAdminCurrency = string.Empty;
            }
        }
        
        /// <summary>
        /// Builds an "F" format from the currency's decimal count. With 0 decimals 12.6 becomes
        /// "13"; with 2 decimals it becomes "12.60". A zero amount becomes an empty string. Without
        /// a selected currency nothing changes.
        /// </summary>
        private void NormalizeAmountDecimals()
        {
            if (SelectedCurrency != null)
            {
                var numberDecimals = "F" + SelectedCurrency.DecimalNumbers;
                var currencyFormat = string.Format("{{0:{0}}}", numberDecimals);
                var amount = GetAmountDecimal();
                AmmountStr = amount != 0 ? string.Format(_profileManager.GetCultureInfo(), currencyFormat, amount) : "";
            }
        }

        /// <summary>
        /// Needs a new expense or one explicitly not exempt, a default rate link, no stored lines
        /// or a single line for the default rate, and a positive amount. A saved expense with
        /// VATExempt null is never recalculated.
        /// </summary>
        private bool IsVatRatesAmountRecalcNeeded(CustomVATRateCategory customVATRateCategoryDefault, List<CustomVATRateAmount> rateAmounts, decimal decimalAmount)
        {
            if (ExpenseData.Id == 0 || ExpenseData.VATExempt == false)
            {
                if (customVATRateCategoryDefault != null)
                {
                    if (!rateAmounts.Any() || (rateAmounts.Count == 1 &&
                                               rateAmounts.First().CustomVATRateId ==
                                               customVATRateCategoryDefault.CustomVATRateId))
                    {
                        if (decimalAmount > 0)
                            return true;
                    }
                }
            }

            return false;
        }

        #region EVENTS
        
        /// <summary>
        /// Fetches the expense image each time and opens it in the viewer with the provider name,
        /// or an empty name.
        /// </summary>
        private async void ShowImage()
        {
            var expenseParameters = new ExpenseImageParameters
            {
                Provider = !string.IsNullOrEmpty(ExpenseData.Provider) ? ExpenseData.Provider : "",
                ExpenseImage = await _expenseManager.GetExpenseImage((ExpenseData as Expense))
            };
            await Navigation.PushAsync<ShowImageViewModel, ExpenseImageParameters>(expenseParameters);
        }

        /// <summary>
        /// The guards run in this order: connectivity for a cancelled transaction, then validation
        /// with its toasts, then the save latch. The manual conciliation runs before the category
        /// and report values are copied, so NeedReceipt and the justificant link are already set
        /// when the expense is persisted.
        /// </summary>
        private async Task SaveExpense()
        {
            if (!HasConnectionWhenCancelBpoProcessStatus() || !ValidateExpense() || !CanSaveExpense)
            {
                return;
            }

            CanSaveExpense = false;

            await DoConventionalReconciliation();

            ExpenseData.CategoryId = GetSelectedCategoryId();
            ExpenseData.Category = GetSelectedCategoryStr();
            var reportId = GetSelectedReportId();

            // ReportId is updated only when the object returned by MoveExpenseToOtherReport is not
            // in PendingAdd.
            if (MoveExpenseToOtherReport(reportId).SyncState !=
                SynchronizationState.PendingAdd)
            {
                ExpenseData.ReportId = reportId;
            }

            ExpenseData.PaymentType = GetSelectedPaymentTypeStr();
            ExpenseData.PaymentTypeId = GetSelectedPaymentTypeId();
            ExpenseData.ProjectId = GetSelectedProjectId();
            ExpenseData.IsRepayable = GetIsRepayable();
            ExpenseData.DynamicFieldValues =
                _dynamicFieldViewModelManager.GetDynamicFieldValues(ExpenseData.ExternalId, DynamicFields);

            // VAT consistency: an unknown exemption with rate lines becomes "not exempt". An
            // exemption that is true, or still unknown with no lines, clears the lines. Example:
            // null with two lines gives false and keeps both.
            if (ExpenseData.VATExempt == null &&
                ExpenseData.CustomVATRateAmounts.Any())
            {
                ExpenseData.VATExempt = false;
            }
            else if (ExpenseData.VATExempt ?? true)
            {
                ExpenseData.CustomVATRateAmounts.Clear();
            }

            if (FinalAmountInAdminCurrency != _originalFinalAmmountStr)
            {
                (ExpenseData as Expense).FinalAmmountStr = null;
            }

            // A bank movement needs an attached reconciliation image. The photo or PDF is saved,
            // the movement is marked conciliated and updated without sync, and the page closes.
            // Without an image the comments dialog opens and saving is re-enabled.
            if (((Expense) ExpenseData).IsBankMovement)
            {
                if (ReconciliationImageAttached)
                {
                    Expense expense = ExpenseData as Expense;

                    if (_mediaPickerArgsExpenseToConciliate != null)
                    {
                        await _capturesManager.SaveCaptureToReconcile(_mediaPickerArgsExpenseToConciliate, expense);
                    }
                    else if (_pdfDataByteArray != null)
                    {
                        await _capturesManager.SavePdfToReconcile(_pdfDataByteArray, expense);
                    }

                    expense.BankMovementConciliated = true;

                    _expenseManager.UpdateExpenseNoSync(expense);
                    
                    await PopAsync();
                }
                else
                {
                    ModalType = FloatingModalTypeEnum.SaveBankMovementWithoutImage;
                    CanSaveExpense = true;
                }
            }
            else
            {
                // A regular expense moves from None to ReadyToSend. Expenses without an ExternalId
                // get a hash seed, and a MinValue date is stored as null. CollectExpenseData then
                // applies the form values again, including any dialog comments, before
                // PersistExpense.
                if (ExpenseData.State == ExpenseStateEnum.None)
                {
                    ExpenseData.State = ExpenseStateEnum.ReadyToSend;
                }
                
                ExpenseData.Seed = ExpenseData.ExternalId == null ? ExpenseData.GetDTOUniqueHash() : null;

                ExpenseData.Date = Date != DateTime.MinValue ? Date : (DateTime?) null;
                ExpenseData.Ammount = GetAmountDecimal();
                CollectExpenseData();
                PersistExpense();
                
                await PopAsync();
            }
        }

        /// <summary>
        /// A cancelled transaction can only be saved online. Offline, a toast explains why and the
        /// save stops.
        /// </summary>
        private bool HasConnectionWhenCancelBpoProcessStatus()
        {
            if (ExpenseData.State == ExpenseStateEnum.TransactionCancelled && !_connectivityManager.IsNetworkAvailable)
            {
                this.Toast(LiteralsHelper.GetLiteral("ReportProblemPage_WhithoutConnectin"),
                    ToastNotificationType.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs only when a justificant was chosen, and only online. On success the justificant is
        /// flagged locally without starting a sync, and this expense stops needing a receipt and
        /// records the link. Failure and offline only show a toast; in every case SaveExpense
        /// carries on afterwards.
        /// </summary>
        private async Task DoConventionalReconciliation()
        {
            if (ExpenseToReConcilie != null && ExpenseToReConcilie.Any())
            {

                if (_connectivityManager.IsNetworkAvailable)
                {
                    await FromBusyContext(async () =>
                    {
                        var conciliation = new ManualConciliation()
                        {
                            ExternalId = ExpenseData.ExternalId,
                            ConciliatorExternalId = ExpenseToReConcilie.FirstOrDefault().ExternalId
                        };

                        var result = await _expenseService.ManualConciliation<BaseApiResponse>(conciliation);

                        if (result.Succeeded)
                        {
                            Expense expenseJustificant = _expenseRepository.FirstOrDefault(x =>
                                x.ExternalId == conciliation.ConciliatorExternalId);

                            if (expenseJustificant != null)
                            {
                                expenseJustificant.IsJustificant = true;

                                using (_synchronizer.CreateNoSynchronizationContext())
                                {
                                    _expenseRepository.Update(expenseJustificant);
                                }

                                if (ExpenseData as Expense != null)
                                {
                                    (ExpenseData as Expense).NeedReceipt = false;
                                    ((Expense) ExpenseData).JustificantExternalId =
                                        conciliation.ConciliatorExternalId;
                                }
                            }
                        }
                        else
                        {
                            this.Toast(LiteralsHelper.GetLiteral("Conciliation_ImposibleToConcilie"),
                                ToastNotificationType.Info);
                        }
                    });
                }
                else
                {
                    this.Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"),
                        ToastNotificationType.Info);
                }
            }
        }

        /// <summary>
        /// A bank movement passes a copy of the current candidate expenses to the merge page. An
        /// expense passes itself and the selected payment method id.
        /// </summary>
        private async Task ShowItemsToMerge()
        {
            if ((ExpenseData as Expense).IsBankMovement)
            {
                var parameters = new MergeBankMovementWithExpenseParams
                {
                    BankMovementToReconcile = ExpenseData as Expense,
                    ReconciliableExpensesList = new ObservableCollection<Expense>(ReconciliableItems)
                };

                await Navigation.PushAsync<MergeBankMovementWithExpenseViewModel, MergeBankMovementWithExpenseParams>(parameters);
            }
            else
            {
                var parameters = new MergeExpenseWithBankMovementsParams
                {
                    Expense = ExpenseData as Expense,
                    SelectedPaymentMethod = this.SelectedPaymentMethodInt
                };

                await Navigation.PushAsync<MergeExpenseWithBankMovementsViewModel, MergeExpenseWithBankMovementsParams>(parameters);
            }
        }

        /// <summary>
        /// Passes the unsaved form values (date, amount and category), so the VAT page works on
        /// what is on screen. OnAppearing recalculates the total when the user comes back.
        /// </summary>
        private async void EditCustomVat()
        {
            var parameters = new CustomVatRatePageParameters
            {
                Expense = ExpenseData as Expense,
                ExpenseDate = Date,
                CanEdit = CanEdit,
                CategoryId = GetSelectedCategoryId(),
                Amount = GetAmountDecimal()
            };

            await Navigation.PushAsync<CustomVatViewModel, CustomVatRatePageParameters>(parameters);
        }

        private void UnfocusDatePicker()
        {
            LoadCustomVATRates();
        }
        
        /// <summary>
        /// VAT rates are recalculated from the raw amount first. The final amount is then compared
        /// with the raw text, and only after that is the amount reformatted to the currency's
        /// decimals.
        /// </summary>
        private void UnfocusTotalEntry()
        {
            LoadCustomVATRates();
            RefreshEnvironmentFinalAmount();
            NormalizeAmountDecimals();
        }

        /// <summary>
        /// Shows the choice between camera and existing expense. The dialog's result is not used
        /// here.
        /// </summary>
        private async void AddJustifyng()
        {
            string message = LiteralsHelper.GetLiteral("Conciliation_AddJustifyingTitle");
            string extra = LiteralsHelper.GetLiteral("Conciliation_AddJustifyingDescription");
            string ok = LiteralsHelper.GetLiteral("Conciliation_OpenCamera");
            string cancel = LiteralsHelper.GetLiteral("Conciliation_ExistentExpense");

            await ShowNotification(message, extra, ok, cancel);
        }
        
        /// <summary>
        /// After confirmation, an expense with neither image bytes nor an image path is deleted.
        /// Otherwise it becomes real-time reconcilable again in PendingReconciliation with its
        /// bank-movement links cleared, and is persisted. The page closes in both cases.
        /// </summary>
        private async Task UndoConciliation()
        {
            string notificationBody = LiteralsHelper.GetLiteral("ExpensePage_DoUndoConciliationDesc");
            string ok = LiteralsHelper.GetLiteral("ExpensePage_DoUndoConciliationAccept");
            string cancel = LiteralsHelper.GetLiteral("CommonMobileApp_Cancel");

            bool result = await ShowNotification(string.Empty, notificationBody, ok, cancel);

            if (result)
            {
                Expense exp = ExpenseData as Expense;

                if (exp.ImageByteArray == null && string.IsNullOrWhiteSpace(exp.ImagePath))
                {
                    _expenseManager.DeleteExpense(exp);
                }
                else
                {
                    exp.IsRealTimeReconcilable = true;
                    exp.State = ExpenseStateEnum.PendingReconciliation;
                    exp.ConciliatedWithBankMovementsExternalIds = Enumerable.Empty<string>();
                    
                    PersistExpense();
                }

                await PopAsync();
            }
        }

        /// <summary>
        /// Opens the dialog that asks for comments when saving without a receipt, and re-enables
        /// saving so it can be confirmed.
        /// </summary>
        private void SaveBankMovementWithoutJustify()
        {
            ModalType = FloatingModalTypeEnum.SaveBankMovementWithoutImageAddComments;
            CanSaveExpense = true;
        }

        private async Task AddCaptureToCurrentBankMovement()
        {
            ModalType = FloatingModalTypeEnum.None;
            await CaptureImageToConciliate();
        }

        /// <summary>
        /// Stores the form values locally without synchronizing and leaves the page. The
        /// reconciliation state is not touched.
        /// </summary>
        private async Task AddCaptureToCurrentBankMovementLater()
        {
            ModalType = FloatingModalTypeEnum.None;
            CollectExpenseData();
            _expenseManager.UpdateFullExpenseNoSync(ExpenseData as Expense);
            await PopAsync();
        }

        /// <summary>
        /// Marks this bank movement's reconciliation state as done, then collects the form, where
        /// the typed comments are appended, persists it and leaves.
        /// </summary>
        private async Task AcceptSaveBankMovementWithComments()
        {
            ModalType = FloatingModalTypeEnum.None;
            _expenseManager.UpdateBankMovementsReconciliationState(new List<string>() {ExpenseData.ExternalId}, true);
            CollectExpenseData();
            PersistExpense();
            await PopAsync();
        }
        
        #endregion

        /// <summary>
        /// Returns true when valid. The first four checks (report period, date, dynamic values and
        /// VAT amounts) stop at once, each with its own toast or none. The rest only set field
        /// flags and the local isValidExpense, which here means a required field is missing, and
        /// end with one shared toast. The method returns the negation of that flag.
        /// </summary>
        private bool ValidateExpense()
        {
            bool isValidExpense = false;
            ResetValidationVariables();
            ResetOwnValidationVariables();

            Expense expenseData = (ExpenseData as Expense);

            if (SelectedReport != null)
            {
                // The report-period check applies only when a report is selected.
                if (!CanSetDateByReportPeriods(Date))
                {
                    return false;
                }
            }

            // The date is required only in the states listed in ExpenseReadyOrMandatoryInfo.
            if (ExpenseReadyOrMandatoryInfo() && !HasDate)
            {
                this.Toast(LiteralsHelper.GetLiteral("ManualExpensePage_DateEmpty"), ToastNotificationType.Info);
                isValidExpense = DateEmptyRequired = true;

                return false;
            }

            if (HasInvalidDynamicFieldValues())
            {
                this.Toast(LiteralsHelper.GetLiteral("ManualExpensePage_InvalidDynamicFields"),
                    ToastNotificationType.Info);

                return false;
            }

            // VAT amounts are not checked while the expense is Validating or Pending.
            if (ExpenseData.State != ExpenseStateEnum.Validating &&
                ExpenseData.State != ExpenseStateEnum.Pending &&
                UserProfile.CustomVATsEnabled &&
                UserProfile.CustomVATsActive && HasCustomVATRateCategory && _customVATManager.HasInvalidCustomVATRates( GetAmountDecimal() , expenseData , Date))
            {
                this.Toast(LiteralsHelper.GetLiteral("InternationalVAT_NotValidVATAmounts"), ToastNotificationType.Info);
                return false;
            }

            // && binds tighter than ||, so a bank movement always needs a provider, whatever the
            // profile flag and state.
            if (UserProfile.MerchantRequired && ExpenseReadyOrMandatoryInfo() || IsBankMovement)
            {
                if (string.IsNullOrWhiteSpace(ExpenseData.Provider?.WithoutSpecialWhitespaces()))
                {
                    isValidExpense = ProviderEmptyRequired = true;
                }
            }

            if (UserProfile.TINRequired && ExpenseReadyOrMandatoryInfo())
            {
                // TIN and invoice number are required only for expenses with an image, matching
                // when those fields are visible.
                if (string.IsNullOrWhiteSpace(ExpenseTIN?.WithoutSpecialWhitespaces()) && HasImage)
                {
                    isValidExpense = TINEmptyRequired = true;
                }
            }

            if (UserProfile.InvoiceNumberRequired && ExpenseReadyOrMandatoryInfo())
            {
                if (string.IsNullOrWhiteSpace(ExpenseInvoiceNumber?.WithoutSpecialWhitespaces()) && HasImage)
                {
                    isValidExpense = InvoiceNumberEmptyRequired = true;
                }
            }

            if (UUIDVisible && string.IsNullOrWhiteSpace(UUID))
            {
                isValidExpense = UUIDEmptyRequired = true;
            }

            // Bank movements always need a payment method, even when the profile does not require
            // one.
            if (UserProfile.PaymentTypeRequired || IsBankMovement)
            {
                if (IsEmptyPaymentMehtod)
                {
                    isValidExpense = PaymentTypeEmptyRequired = true;
                }
            }

            if (UserProfile.CategoryRequired && IsEmptySelectedCategory)
            {
                isValidExpense = CategoryEmptyRequired = true;
            }

            if (HasSubCategories && IsEmptySelectedSubCategory)
            {
                isValidExpense = SubCategoryEmptyRequired = true;
            }

            if (UserProfile.ProjectRequired && IsEmptyProject)
            {
                isValidExpense = ProjectEmptyRequired = true;
            }

            if (UserProfile.NotesRequired)
            {
                if (string.IsNullOrWhiteSpace(ExpenseData.Notes?.WithoutSpecialWhitespaces()))
                {
                    isValidExpense = NotesEmptyRequired = true;
                }
            }

            if (expenseData != null && expenseData.NeedReceipt && ExpenseToReConcilie == null)
            {
                isValidExpense = ReceiptEmptyRequired = true;
            }

            if (_dynamicFieldViewModelManager.HasEmptyRequiredDynamicFieldValues(DynamicFields))
            {
                isValidExpense = true;
            }

            if (_dynamicFieldViewModelManager.HasEmptyRequiredDetailDynamicFieldValues(DynamicFields))
            {
                isValidExpense = true;
            }

            // Nested custom fields must form a valid path. An invalid selection counts as a
            // missing required field.
            var nestedCustomFieldViewModels = DynamicFields.OfType<NestedCustomFieldViewModel>();

            if (!_dynamicFieldViewModelManager.IsValidPath(nestedCustomFieldViewModels))
            {
                isValidExpense = true;
            }

            // Required VAT info is waived when the whole amount is exempt. For example, an amount
            // of 50 with an exempt amount of 50 skips this check.
            if (ExpenseData.State != ExpenseStateEnum.Validating 
                && ExpenseData.State != ExpenseStateEnum.Pending &&
                UserProfile.CustomVATsRequiredInfo &&
                UserProfile.CustomVATsEnabled &&
                UserProfile.CustomVATsActive && HasCustomVATRateCategory &&
                HasEmptyCustomVatInfo(expenseData) &&
                ((ExpenseData as Expense)?.Ammount != (ExpenseData as Expense)?.VATExemptAmount))
            {
                isValidExpense = RatesInfoEmptyRequired = true;
            }

            if (isValidExpense)
            {
                this.Toast(LiteralsHelper.GetLiteral("ManualExpensePage_RequiredEmptyFields"), ToastNotificationType.Info);
            }

            return !isValidExpense;
        }

        /// <summary>
        /// Copies the form into ExpenseData and recomputes real-time reconcilability for the chosen
        /// payment method. It applies the same VAT and final-amount rules as SaveExpense and
        /// appends any dialog comments to the notes.
        /// </summary>
        private void CollectExpenseData()
        {
            ExpenseData.Date = Date != DateTime.MinValue ? Date : (DateTime?) null;
            ExpenseData.Ammount = GetAmountDecimal();

            if (ExpenseData.State == ExpenseStateEnum.None)
            {
                ExpenseData.State = ExpenseStateEnum.ReadyToSend;
            }

            ExpenseData.CategoryId = GetSelectedCategoryId();
            ExpenseData.Category = GetSelectedCategoryStr();
            var reportId = GetSelectedReportId();

            if (MoveExpenseToOtherReport(reportId).SyncState != SynchronizationState.PendingAdd)
            {
                ExpenseData.ReportId = reportId;
            }

            ExpenseData.PaymentTypeId = GetSelectedPaymentTypeId();
            ((Expense) ExpenseData).IsRealTimeReconcilable = _expenseManager.ExpenseIsRealTimeReconcilable(SelectedPaymentMethod, (Expense) ExpenseData);
            ExpenseData.ProjectId = GetSelectedProjectId();
            ExpenseData.IsRepayable = GetIsRepayable();
            
            ExpenseData.Seed = ExpenseData.ExternalId == null ? ExpenseData.GetDTOUniqueHash() : null;
            
            ExpenseData.DynamicFieldValues =
                _dynamicFieldViewModelManager.GetDynamicFieldValues(ExpenseData.ExternalId, DynamicFields);

            if (ExpenseData.VATExempt == null &&
                ExpenseData.CustomVATRateAmounts.Any())
            {
                ExpenseData.VATExempt = false;
            }
            else if (ExpenseData.VATExempt ?? true)
            {
                ExpenseData.CustomVATRateAmounts.Clear();
            }
            
            if (FinalAmountInAdminCurrency != _originalFinalAmmountStr)
            {
                (ExpenseData as Expense).FinalAmmountStr = null;
            }

            // Notes "Taxi" with comment "no receipt" become "Taxi no receipt". Empty or null notes
            // take the comment alone.
            if (!string.IsNullOrWhiteSpace(AcceptSaveBankMovementComments))
            {
                ExpenseData.Notes += string.IsNullOrWhiteSpace(ExpenseData.Notes)
                    ? AcceptSaveBankMovementComments
                    : " " + AcceptSaveBankMovementComments;
            }
        }

        
        /// <summary>
        /// Any rate line counts as filled in. Without lines, an explicit exemption of true counts
        /// as filled, and false or null counts as empty.
        /// </summary>
        private bool HasEmptyCustomVatInfo(Expense expense)
        {
            if (expense.CustomVATRateAmounts != null && expense.CustomVATRateAmounts.Any())
            {
                return false;
            }

            if (expense.VATExempt != null)
            {
                return expense.VATExempt == false;
            }

            return true;
        }

        /// <summary>
        /// The editable states in which required-field rules apply. A null expense gives false.
        /// </summary>
        private bool ExpenseReadyOrMandatoryInfo()
        {
            return ExpenseData != null &&
                   (ExpenseData.State == ExpenseStateEnum.None ||
                    ExpenseData.State == ExpenseStateEnum.ReadyToSend ||
                    ExpenseData.State == ExpenseStateEnum.ValidatingPartially ||
                    ExpenseData.State == ExpenseStateEnum.NeedMetadata ||
                    ExpenseData.State == ExpenseStateEnum.TransactionCancelled);
        }

        /// <summary>
        /// Clears the three flags this class adds. The base class resets the rest.
        /// </summary>
        private void ResetOwnValidationVariables()
        {
            InvoiceNumberEmptyRequired = TINEmptyRequired = UUIDEmptyRequired = false;
        }

        /// <summary>
        /// Going back to the loaded currency restores the loaded final amount. Any other currency
        /// reformats the amount to its decimals and clears the final amount.
        /// </summary>
        private void SelectedCurrencyChanged()
        {
            if (SelectedCurrencyStr == _originalSelectedCurrencyStr)
            {
                FinalAmountInAdminCurrency = _originalFinalAmmountStr;
            }
            else
            {
                NormalizeAmountDecimals();
                FinalAmountInAdminCurrency = string.Empty;
            }
        }

        #region RECONCILATION

        /// <summary>
        /// With a preview already attached it only opens the viewer. Otherwise it removes the
        /// expense's stored images before a new capture, refuses offline for certificate profiles,
        /// and then uses either the media picker with its events or the custom camera page after
        /// the camera permission is granted.
        /// </summary>
        private async Task CaptureImageToConciliate()

        {
            if (ReconciliationImageAttached)
            {
                ExpenseImageParameters parameters = new ExpenseImageParameters
                {
                    Provider = !String.IsNullOrEmpty(ExpenseData.Provider) ? ExpenseData.Provider : "",
                    ExpenseImage = ReconciliationImage
                };

                await Navigation.PushAsync<ShowImageViewModel, ExpenseImageParameters>(parameters);
            }
            else
            {
                if (UserProfile == null)
                {
                    UserProfile = _profileManager.GetActiveProfile();
                }

                if (_isCapturing)
                {
                    return;
                }

                _isCapturing = true;

                _imageManager.DeleteAllImagesAssociatedWithExpense(ExpenseData.Id);

                if (!_connectivityManager.IsNetworkAvailable)
                {
                    if (UserProfile?.HasCert == true)
                    {
                        _isCapturing = false;
                        this.Toast(LiteralsHelper.GetLiteral("Capture_WithOutInternet"), ToastNotificationType.Info);
                        return;
                    }
                }

                if (!_useInternalCamera)
                {
                    _capturesManager.IncreasePendingCapturesCounter();
                    // The handlers are attached before the camera opens, and each one detaches
                    // both, so only one result is delivered.
                    _mediaPicker.OnMediaCaptured += OnMediaCapturedToConciliate;
                    _mediaPicker.OnMediaCanceled += OnMediaCanceledToConciliate;
                    _isCapturing = false;
                    await _mediaPicker.CapturePicture();
                }
                else
                {
                    _isCapturing = false;

                    if (await PermissionsExtension.CheckAndRequestAsync<Permissions.Camera>() ==
                        PermissionStatus.Granted)
                    {
                        await Navigation.PushAsync<Galdetec.App.ViewModels.CustomCameraViewModel>();
                    }
                }
            }
        }

        /// <summary>
        /// Files of 4000000 bytes or more are refused. The placeholder is replaced with 4000000 /
        /// 1000000 = "4". Retry reopens the picker recursively. A failed render shows the
        /// "render_fail" image and leaves CanReconcileRealTime as it was. A successful render
        /// builds the preview from a new MemoryStream each time the image is requested.
        /// </summary>
        private async Task AddPdfToReconcile()
        {
            string cancel = LiteralsHelper.GetLiteral("CommonMobileApp_Cancel");
            string retry = LiteralsHelper.GetLiteral("CommonMobileApp_Retry");
            string literal_pdf_size = "[LIMIT_SIZE]";
            int BYTES_TO_MB = 1000000;

            var pickedFileInfo = await _capturesManager.PickFileAsync();

            _pdfDataByteArray = pickedFileInfo?.FileData;

            if (_pdfDataByteArray != null)
            {
                if (_pdfDataByteArray.Length >= 4000000)
                {
                    string body = LiteralsHelper.GetLiteral("Modal_PdfTooBigBody")
                        .Replace(literal_pdf_size, (4000000 / BYTES_TO_MB).ToString());

                    if (await ShowNotification("", body, retry, cancel))
                    {
                        await AddPdfToReconcile();
                    }
                }
                else
                {
                    var renderedPdf = _pdfRender.RenderPdfPreview(_pdfDataByteArray);
                    if (renderedPdf == null)
                    {
                        ReconciliationImage = "render_fail";
                    }
                    else
                    {
                        ReconciliationImage = ImageSource.FromStream(() => new MemoryStream(renderedPdf));
                        CanReconcileRealTime = false;
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation it clears only the preview; the stored photo arguments and PDF bytes
        /// stay. SaveExpense reads them only while a preview is attached.
        /// </summary>
        private async Task RemoveImageToConciliate()
        {
            string title = LiteralsHelper.GetLiteral("ExpenseDetail_TitleRemoveImageToConciliate");
            string body = LiteralsHelper.GetLiteral("ExpenseDetail_BodyRemoveImageToConciliate");
            string ok = LiteralsHelper.GetLiteral("CommonMobileApp_Delete");
            string cancel = LiteralsHelper.GetLiteral("CommonMobileApp_Cancel");

            bool respond = await ShowNotification(title, body, ok, cancel);

            if (respond)
            {
                ReconciliationImage = null;
                OnPropertyChanged(nameof(ReconciliationImage));
                CanReconcileRealTime = ReconciliableItems.Any();
            }
        }

        /// <summary>
        /// Paths already handled are ignored. A new one detaches the handlers, shows the file as
        /// the preview, keeps its arguments for saving and disables real-time reconciliation.
        /// </summary>
        private void OnMediaCapturedToConciliate(object sender, MediaPickerArgs mediaPickerArgs)
        {
            var fileResult = mediaPickerArgs.FileResultPath;

            if (!_capturedExpenses.Contains(fileResult))
            {
                _capturedExpenses.Add(fileResult);

                if (_mediaPicker != null)
                {
                    _mediaPicker.OnMediaCaptured -= OnMediaCapturedToConciliate;
                    _mediaPicker.OnMediaCanceled -= OnMediaCanceledToConciliate;
                }

                ReconciliationImage = ImageSource.FromFile(mediaPickerArgs.FileResultPath);
                
                CloneCaptureImageInfoToExpenseToConciliateImageInfo(mediaPickerArgs);
                CanReconcileRealTime = false;
            }
        }

        /// <summary>
        /// Keeps the path plus a newly opened read stream of the file for SaveCaptureToReconcile at
        /// save time. The file must exist now, or File.OpenRead throws.
        /// </summary>
        private void CloneCaptureImageInfoToExpenseToConciliateImageInfo(MediaPickerArgs mediaPickerArgs)
        {
            _mediaPickerArgsExpenseToConciliate = new MediaPickerArgs()
            {
                FileResultPath = mediaPickerArgs.FileResultPath,
                FileResultStream = File.OpenRead(mediaPickerArgs.FileResultPath)
            };
        }

        /// <summary>
        /// Undoes the pending-capture increment, detaches both handlers and restores
        /// CanReconcileRealTime from the candidate list. Nothing happens without a picker.
        /// </summary>
        private void OnMediaCanceledToConciliate(object sender, object e)
        {
            if (_mediaPicker != null) 
            {
                _mediaPicker.OnMediaCaptured -= OnMediaCapturedToConciliate;
                _mediaPicker.OnMediaCanceled -= OnMediaCanceledToConciliate;

                _capturesManager.DecreasePendingCapturesCounter();
                CanReconcileRealTime = ReconciliableItems.Any();
            }
        }

        #endregion
        
        /// <summary>
        /// Online only. It sets the state locally to TransactionCancelled, reopens date, amount,
        /// provider, TIN and invoice number, and rechecks the category amount. Nothing is persisted
        /// until the user saves, which in this state also requires a connection.
        /// </summary>
        private void CancelBPOProcess()
        {
            if (_connectivityManager.IsNetworkAvailable)
            {
                ExpenseData.State = ExpenseStateEnum.TransactionCancelled;

                IsDateEditable = true;
                IsAmmountEditable = true;
                IsProviderEditable = true;
                IsTINEditable = true;
                IsInvoiceNumberEditable = true;
                OnPropertyChanged("ExpenseData");

                if (SelectedCategory != null)
                {
                    CheckCategoryAmount(ExpenseData, SelectedCategory, SelectedSubCategory, null, null);
                }
            }
            else
            {
                this.Toast(LiteralsHelper.GetLiteral("ReportProblemPage_WhithoutConnectin"), ToastNotificationType.Info);
            }
        }
    }
}
