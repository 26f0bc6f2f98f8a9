/*
 * Backs a page where the user splits an expense's tax across the custom VAT rates linked to its
 * category. Initialize copies the expense, date, category, amount and edit flag from the
 * navigation parameters, and OnAppearing then sets DeductibleRate from the expense and calls
 * LoadData. LoadData builds one row per rate linked to the active profile's master id and the
 * category, plus a trailing row for the VAT-exempt amount. AddVatRates parses the entered strings
 * in the profile culture, validates them, writes them onto the Expense instance received in
 * Initialize and pops the page. ShowRatesHelp picks a help modal from how many rates the category
 * has.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Initialize must run before OnAppearing, because OnAppearing and LoadData read ExpenseData
    /// without a null check.
    /// </summary>
    public class CustomVatViewModel : GaldetecBaseViewModel, IParametizableViewModel<CustomVatRatePageParameters>
    {
        private readonly ICustomVATRateRepository _customVATRateRepository;
        private readonly ICustomVATRateCategoryRepository _CustomVATRateCategoryRepository;
        private readonly ICustomVATManager _customVATManager;
        private readonly ICurrencyRepository _currencyRepository;
        private ICommand _AddVatRatesCommand;
        private ICommand _commandShowRatesHelp;

        private string _externalExpenseId;
        private Expense _expenseData;
        private DateTime _expenseDate;
        private int? _categoryId;
        private decimal? _amount;
        private bool _canEdit;
        private DTO.Profile _userProfile;
        private decimal _Percentage;
        private string _PercentageStr;
        private string _RateName;
        private ObservableCollection<CustomVatRateView> _availableCustomVatRates;
        /// <summary>
        /// Starts true, so when OnAppearing also computes true the DeductibleRate setter returns
        /// early and never runs its default-rate calculation.
        /// </summary>
        private bool _deductibleRate = true;
        private bool _canEditDeductibleRate = true;
        private string _TaxExemptAmountStr;

        public ICommand AddVatRatesCommand
        {
            get => _AddVatRatesCommand;
            set
            {
                if (Equals(_AddVatRatesCommand, value))
                    return;

                _AddVatRatesCommand = value;
                OnPropertyChanged(nameof(AddVatRatesCommand));
            }
        }
        public ICommand ShowRatesHelpCommand
        {
            get => _commandShowRatesHelp;
            set
            {
                if (Equals(_commandShowRatesHelp, value))
                    return;

                _commandShowRatesHelp = value;
                OnPropertyChanged(nameof(ShowRatesHelpCommand));
            }
        }

        public string ExternalExpenseId
        {
            get => _externalExpenseId;
            set
            {
                if (string.Equals(_externalExpenseId, value, StringComparison.Ordinal))
                    return;

                _externalExpenseId = value;
                OnPropertyChanged(nameof(ExternalExpenseId));
            }
        }
        public Expense ExpenseData
        {
            get => _expenseData;
            set
            {
                if (Equals(_expenseData, value))
                    return;

                _expenseData = value;
                OnPropertyChanged(nameof(ExpenseData));
            }
        }
        public DateTime ExpenseDate
        {
            get => _expenseDate;
            set
            {
                if (DateTime.Equals(_expenseDate, value))
                    return;

                _expenseDate = value;
                OnPropertyChanged(nameof(ExpenseDate));
            }
        }
        public int? CategoryId
        {
            get => _categoryId;
            set
            {
                if (Nullable.Equals(CategoryId, value))
                    return;

                _categoryId = value;
                OnPropertyChanged(nameof(CategoryId));
            }
        }
        public decimal? Amount
        {
            get => _amount;
            set
            {
                if (Nullable.Equals(Amount, value))
                    return;

                _amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }
        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                if (_canEdit == value)
                    return;

                _canEdit = value;
                OnPropertyChanged(nameof(CanEdit));
            }
        }
        public DTO.Profile UserProfile
        {
            get => _userProfile;
            set
            {
                if (Equals(_userProfile, value))
                    return;

                _userProfile = value;
                OnPropertyChanged(nameof(UserProfile));
            }
        }


        public decimal Percentage
        {
            get => _Percentage;
            set
            {
                if (decimal.Equals(_Percentage, value))
                    return;

                _Percentage = value;
                OnPropertyChanged(nameof(Percentage));
            }
        }
        public string PercentageStr
        {
            get => _PercentageStr;
            set
            {
                if (string.Equals(_PercentageStr, value, StringComparison.Ordinal))
                    return;

                _PercentageStr = value;
                OnPropertyChanged(nameof(PercentageStr));
            }
        }
        public string RateName
        {
            get => _RateName;
            set
            {
                if (string.Equals(_RateName, value, StringComparison.Ordinal))
                    return;

                _RateName = value;
                OnPropertyChanged(nameof(RateName));
            }
        }
        public ObservableCollection<CustomVatRateView> AvailableCustomVatRates
        {
            get => _availableCustomVatRates;
            set
            {
                if (Equals(AvailableCustomVatRates, value))
                    return;

                _availableCustomVatRates = value;
                OnPropertyChanged(nameof(AvailableCustomVatRates));
            }
        }
        /// <summary>
        /// Setting this either recalculates a default rate amount or leaves the rows alone,
        /// depending on the current rows and Amount.
        /// </summary>
        public bool DeductibleRate
        {
            get => _deductibleRate;
            set
            {
                if (_deductibleRate == value)
                    return;


                // Runs before the field is stored and uses the incoming value, so switching
                // deduction off also disables editing of this switch.
                CanEditDeductibleRate = value && CanEdit;

                _deductibleRate = value;
                OnPropertyChanged(nameof(DeductibleRate));

                // _deductibleRate is tested first, so a false value never reads
                // AvailableCustomVatRates, which is null before the first LoadData. The
                // calculation runs only when switching on, no row holds a non-zero amount, a
                // default row exists and Amount is positive, e.g. Amount 121 with every row at
                // zero.
                if (_deductibleRate && AvailableCustomVatRates.Any(x => x.TaxAmount != decimal.Zero) == false && AvailableCustomVatRates.Any(x=>x.Default) 
                                    && (Amount ?? decimal.Zero) > decimal.Zero)
                {
                    _customVATManager.CalcDefaultCustomVatRate(ExpenseData, ExpenseDate, AvailableCustomVatRates.First(x => x.Default).CustomVatRateId, Amount ?? decimal.Zero);
                    // Rebuilds the rows from ExpenseData, so whatever the manager stored on the
                    // expense is shown.
                    LoadData();
                }
            }
        }
        public bool CanEditDeductibleRate
        {
            get => _canEditDeductibleRate;
            set
            {
                if (_canEditDeductibleRate == value)
                    return;

                _canEditDeductibleRate = value;
                OnPropertyChanged(nameof(CanEditDeductibleRate));
            }
        }
        public string TaxExemptAmountStr
        {
            get => _TaxExemptAmountStr;
            set
            {
                if (string.Equals(_TaxExemptAmountStr, value, StringComparison.Ordinal))
                    return;

                _TaxExemptAmountStr = value;
                OnPropertyChanged(nameof(TaxExemptAmountStr));
            }
        }
        /// <summary>
        /// A null CanEdit parameter is treated as read-only. No rows are built here; that waits for
        /// OnAppearing.
        /// </summary>
        public void Initialize(CustomVatRatePageParameters parameters)
        {
            ExpenseData = parameters.Expense;
            ExpenseDate = parameters.ExpenseDate;
            CategoryId = parameters.CategoryId;
            Amount = parameters.Amount;
            CanEdit = parameters.CanEdit ?? false;
        }
        public CustomVatViewModel(
            ICustomVATRateRepository customVATRateRepository,
            IProfileManager profileManager,
            ICustomVATRateCategoryRepository CustomVATRateCategoryRepository,
            ICurrencyRepository currencyRepository,
            ICustomVATManager customVATManager) : base(profileManager)
        {
            this._customVATRateRepository = customVATRateRepository;

            this._CustomVATRateCategoryRepository = CustomVATRateCategoryRepository;

            this._currencyRepository = currencyRepository;

            this._customVATManager = customVATManager;

            // Both handlers are synchronous; the bindings are available as soon as the view model
            // is constructed.
            AddVatRatesCommand = new Command(AddVatRates);

            ShowRatesHelpCommand = new Command(ShowRatesHelp);
        }
        public override void OnAppearing()
        {
            base.OnAppearing();

            IsBusy = true;

            // True for a new expense (Id 0) or when VATExempt is explicitly false. A null
            // VATExempt counts as exempt, e.g. Id 5 with VATExempt null gives (true) == false, so
            // DeductibleRate is false.
            DeductibleRate = ExpenseData.Id == 0 || (ExpenseData.VATExempt ?? true) == false;

            LoadData();

            IsBusy = false;
        }
        private void LoadData()
        {
            // Computed here as well because the DeductibleRate setter skips its own update when
            // the value is unchanged.
            CanEditDeductibleRate = CanEdit && DeductibleRate;

            UserProfile = _profileManager.GetActiveProfile();

            // Without an active profile the current rows are kept, which are null on the first
            // load.
            if (UserProfile == null)
                return;

            var culture = _profileManager.GetCultureInfo();

            // Each result links one custom rate to this category for the profile's master id, and
            // carries the Default flag.
            var categories = _CustomVATRateCategoryRepository.Select(
                x => x.IdProfile == UserProfile.IdMaster &&
                     x.CategoryId == CategoryId);

            var availableCustomVatRates = new List<CustomVatRateView>();
            foreach (var customVATRateCategory in categories)
            {
                // Each link is expected to resolve to a rate, since rate.Id and rate.Name are read
                // directly below.
                var rate = _customVATRateRepository.FirstOrDefault(
                    x => x.Id == customVATRateCategory.CustomVATRateId);

                // Yields null both when the expense has no amount list and when this rate has no
                // saved amount.
                var amount = ExpenseData.CustomVATRateAmounts?.FirstOrDefault(x =>
                    x.CustomVATRateId == customVATRateCategory.CustomVATRateId);

                // The percentage comes from the rate period in force on ExpenseDate, so the same
                // rate can show different values for different dates.
                var period = _customVATManager.GetPeriodFromDate(rate.Id,ExpenseDate);

                // TaxAmountStr stays null when nothing is saved, so the entry is empty rather than
                // "0.00". A saved 12.5 appears as "12,50" in a culture whose decimal separator is
                // a comma, and a percentage of 21 appears as "21%".
                availableCustomVatRates.Add(new CustomVatRateView
                {
                    CustomVatRateId = customVATRateCategory.CustomVATRateId,
                    RateName = rate.Name,
                    Percentage = period.Percentage,
                    PercentageStr = period.Percentage.ToString(culture) + "%",
                    TaxAmount = amount?.Amount ?? decimal.Zero,
                    TaxAmountStr = amount != null ? amount.Amount.ToString("0.00", culture) : null,
                    CurrencyCode = _currencyRepository.FirstOrDefault(x => x.Id == ExpenseData.CurrencyId).Code,
                    Default = customVATRateCategory.Default,
                    IsVATExemptAmount = false
                });
            }

            // The exempt-amount row is appended only when at least one rate row exists, and
            // IsVATExemptAmount is what tells it apart from the rate rows.
            if (availableCustomVatRates.Any())
            {
                availableCustomVatRates.Add(new CustomVatRateView
                {
                    RateName = LiteralsHelper.GetLiteral("InternationalVAT_VatExemptAmount"),
                    TaxAmount = ExpenseData.VATExemptAmount ?? decimal.Zero,
                    TaxAmountStr = ExpenseData.VATExemptAmount?.ToString("0.00", culture),
                    CurrencyCode = _currencyRepository.FirstOrDefault(x => x.Id == ExpenseData.CurrencyId).Code,
                    IsVATExemptAmount = true
                }
                );
            }

            // A new collection is always assigned, so the setter raises a change and the list is
            // replaced as a whole.
            AvailableCustomVatRates =
                availableCustomVatRates.Any() ? new ObservableCollection<CustomVatRateView>(availableCustomVatRates) : new ObservableCollection<CustomVatRateView>();
        }
        public void AddVatRates()
        {
            // Set before any validation, so it keeps the new value even when a toast below returns
            // early.
            ExpenseData.VATExempt = !DeductibleRate;

            if (DeductibleRate)
            {
                var userCulture = _profileManager.GetCultureInfo();

                // This query is deferred and is re-run on each enumeration below. It depends only
                // on TaxAmountStr, so each pass yields the same rows. Empty or unparseable entries
                // are dropped.
                var customVatRates = AvailableCustomVatRates.Where(
                    x => !string.IsNullOrEmpty(x.TaxAmountStr) &&
                         (decimal.TryParse(x.TaxAmountStr, NumberStyles.Number, userCulture, out decimal result)));

                // Copies the parsed numbers into TaxAmount so that the checks below and the
                // manager see numeric values.
                customVatRates.ForEach(x => x.TaxAmount = decimal.Parse(x.TaxAmountStr, userCulture));

                // Rejects an amount entered on a rate whose current percentage is zero, e.g. 5,00
                // on a 0% rate. The exempt row is excluded because it has no percentage.
                if (customVatRates.Any(x => x.Percentage == decimal.Zero && x.TaxAmount != decimal.Zero && x.IsVATExemptAmount == false))
                {
                    Toast(LiteralsHelper.GetLiteral("InternationalVAT_ZeroPercentageWithAmount"));
                    return;
                }

                // Validation is against the expense's total Amount, and zero is used when Amount
                // is null.
                if (_customVATManager.HasInvalidCustomVATRates(Amount ?? decimal.Zero, customVatRates, ExpenseData))
                {
                    Toast(LiteralsHelper.GetLiteral("InternationalVAT_NotValidVATAmounts"));
                    return;
                }
                
                // Keeps only the stored amounts whose rate still has a parsed entry. For example,
                // with stored amounts for rates 3 and 7, clearing the entry for 7 leaves only 3.
                ExpenseData.CustomVATRateAmounts=  (ExpenseData.CustomVATRateAmounts ?? new List<CustomVATRateAmount>()).Where(x => customVatRates.Select(y => y.CustomVatRateId).Contains(x.CustomVATRateId)).ToList();

                foreach (var rateView in customVatRates)
                {
                    if(rateView.TaxAmountStr == null || rateView.TaxAmountStr == "")
                        continue; 

                    // The exempt row maps to VATExemptAmount on the expense, not to an entry in
                    // the rate list.
                    if (rateView.IsVATExemptAmount)
                    {
                        ExpenseData.VATExemptAmount = Convert.ToDecimal(rateView.TaxAmountStr, userCulture);
                        continue;
                    }

                    // An existing entry is updated in place, so its other fields are preserved.
                    var existingRate = ExpenseData.CustomVATRateAmounts.FirstOrDefault(x => x.CustomVATRateId == rateView.CustomVatRateId);
                    if (existingRate != null)
                    {
                        existingRate.Amount = Convert.ToDecimal(rateView.TaxAmountStr, userCulture);
                        continue;
                    }

                    // A new entry carries the expense's ExternalId alongside the rate id and the
                    // parsed amount.
                    ExpenseData.CustomVATRateAmounts.Add(new CustomVATRateAmount
                    {
                        ExternalId = ExpenseData.ExternalId,
                        CustomVATRateId = rateView.CustomVatRateId,
                        Amount = Convert.ToDecimal(rateView.TaxAmountStr, userCulture)
                    });
                }
            }
            else
            {
                // Switching deduction off discards every rate amount. VATExemptAmount is not
                // changed on this path.
                ExpenseData.CustomVATRateAmounts?.Clear();
            }

            // The navigation task is not awaited, so this method returns before the page is
            // popped.
            Navigation.PopAsync();
        }

        private void ShowRatesHelp()
        {
            // The profile is reloaded here because the flag and master id read below come from it.
            UserProfile = _profileManager.GetActiveProfile();

            // The extra title is shown only when the profile requires custom VAT information.
            if (UserProfile.CustomVATsRequiredInfo)
            {
                ModalLiveInfo = LiteralsHelper.GetLiteral("InternationalVAT_TitleRequiredRate");
            }
            else
            {
                ModalLiveInfo = null;
            }

            // This is the same category-link query as in LoadData. Only the number of links and
            // their Default flags matter here.
            var categories = _CustomVATRateCategoryRepository.Select(
                x => x.IdProfile == UserProfile.IdMaster &&
                     x.CategoryId == CategoryId);

            // More than one link gives one of the multiple-rate modals, depending on whether any
            // link is marked Default.
            if (categories.Count() > 1)
            {
                if (categories.FirstOrDefault(x => x.Default) == null)
                {
                    ModalType = FloatingModalTypeEnum.HelpMultipleNoDefaultRates;
                    return;
                }

                ModalType = FloatingModalTypeEnum.HelpMultipleDefaultRates;
                return;
            }

            // Reached with zero or one link, so a category with no rates also gets the single-rate
            // help.
            ModalType = FloatingModalTypeEnum.HelpUniqueRate;
        }
    }
}
