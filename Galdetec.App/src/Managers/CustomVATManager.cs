/*
 * Checks whether the per-rate VAT amounts on an expense add up to the claimed amount, fills in one
 * default VAT line from a receipt total, and builds the VAT summary text. Every percentage comes
 * from GetPeriodFromDate, which picks the period of a rate that applies on a date for the active
 * profile. GetBaseAmount turns a tax amount into its net base, so that tax plus base gives back a
 * gross total to compare with the claim.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using System;
using System.Linq;

namespace Galdetec.App.Managers
{
    class CustomVATManager : ICustomVATManager
    {
        private readonly ICustomVATRatePeriodRepository _customVATPeriodRepository;
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IProfileManager _profileManager;
        private readonly ITimeHandler _timeHandler;

        public CustomVATManager(ICurrencyRepository currencyRepository, ICustomVATRatePeriodRepository customVATRatePeriodRepository, IProfileManager profileManager, ITimeHandler timeHandler)
        {
            _profileManager = profileManager;
            _customVATPeriodRepository = customVATRatePeriodRepository;
            _currencyRepository = currencyRepository;
            _timeHandler = timeHandler;
        }

        /// <summary>
        /// Largest allowed gap, in currency units, between the rebuilt total and the claimed
        /// amount; 121.30 against 121 differs by 0.30 and passes.
        /// </summary>
        private const decimal VAT_ERROR_RANGE = 0.5M;

        public bool HasInvalidCustomVATRates(decimal currentAmount, Expense expense, DateTime expenseDate)
        {
            // A null VATExempt counts as exempt, so only expenses marked non-exempt that have at
            // least one rate amount are checked; every other expense returns false.
            var customVatRates = expense.VATExempt.GetValueOrDefault(true);
            if (!customVatRates && expense.CustomVATRateAmounts != null && expense.CustomVATRateAmounts.Any())
            {
                // A zero-percent rate has no base that can be derived from its tax, because
                // GetBaseAmount returns zero for it, so in that case the totals only need to reach
                // the claim. Otherwise they must match the claim within VAT_ERROR_RANGE: a base of
                // 100 plus tax of 21 against 122 differs by 1, which is invalid.
                if (expense.CustomVATRateAmounts.Any(rateAmount => HasZeroPercentage(rateAmount.CustomVATRateId, expenseDate)))
                    return (expense.CustomVATRateAmounts.Sum(rateAmount => GetBaseAmount(rateAmount.CustomVATRateId, expenseDate, rateAmount.Amount))
                                + expense.CustomVATRateAmounts.Sum(rateAmount => rateAmount.Amount) + expense.VATExemptAmount.GetValueOrDefault()) >= currentAmount;
                else
                    return (Math.Abs((expense.CustomVATRateAmounts.Sum(rateAmount => GetBaseAmount(rateAmount.CustomVATRateId, expenseDate, rateAmount.Amount))
                                + expense.CustomVATRateAmounts.Sum(rateAmount => rateAmount.Amount)
                                + (expense.VATExemptAmount.HasValue ? expense.VATExemptAmount.Value : 0)) - (currentAmount))) > VAT_ERROR_RANGE;
            }

            return false;
        }

        /// <summary>
        /// Same check run on the amounts typed into the view. It returns false when no row has tax
        /// text, or when the expense is approved, finished or reset.
        /// </summary>
        public bool HasInvalidCustomVATRates(decimal currentAmount, System.Collections.Generic.IEnumerable<CustomVatRateView> customVatRatesView, Expense expense)
        {
            decimal totalWithBaseTaxes = 0;
            decimal totalWithTaxes = 0;
            decimal totalVATExempt = 0;
            bool zeroPercentageVatTax = false;

            if (customVatRatesView.Any(x => x.TaxAmountStr != null && x.TaxAmountStr != "") && expense.State != ExpenseStateEnum.APPROVED && expense.State != ExpenseStateEnum.FINISHED && expense.State != ExpenseStateEnum.RESETED)
            {
                foreach (var customVatRate in customVatRatesView)
                {
                    if (customVatRate.IsVATExemptAmount)
                    {
                        // The exempt row is taken as a whole amount rather than as a tax, and an
                        // exempt amount above the claim is invalid at once.
                        totalVATExempt = customVatRate.TaxAmount;
                        if (totalVATExempt > currentAmount)
                        {
                            return true;
                        }
                    }
                    else if (customVatRate.Percentage == Decimal.Zero && !customVatRate.IsVATExemptAmount)
                    {
                        zeroPercentageVatTax = true;
                    }
                    else
                    {
                        // Grosses the tax up into its net base: 21 at 21 percent gives 21 / 21 *
                        // 100 = 100. Zero-percent rows never reach this division, because the
                        // branch above catches them.
                        totalWithBaseTaxes += customVatRate.TaxAmount / customVatRate.Percentage * 100m;
                        totalWithTaxes += customVatRate.TaxAmount;
                    }
                }

                var expenseTotal = totalWithBaseTaxes + totalWithTaxes + totalVATExempt;
                if (zeroPercentageVatTax)
                {
                    return (expenseTotal) >= (currentAmount);
                }
                else
                {
                    return (Math.Abs((expenseTotal) - (currentAmount))) > VAT_ERROR_RANGE;
                }
            }

            return false;
        }

        private decimal GetBaseAmount(int customVATRateId, DateTime? date, decimal customVATRateAmount)
        {
            var customVATRatePeriodPercentage = GetPeriodFromDate(customVATRateId, date).Percentage;
            return customVATRatePeriodPercentage > decimal.Zero ? (customVATRateAmount / customVATRatePeriodPercentage * 100m) : decimal.Zero;
        }

        private bool HasZeroPercentage(int customVATRateId, DateTime date)
        {
            return GetPeriodFromDate(customVATRateId, date).Percentage == decimal.Zero;
        }

        /// <summary>
        /// Replaces the rate lines with a single line at the default rate. Its tax is the receipt
        /// amount less the rounded net: 121 at 21 percent gives 121 - round(121 / 1.21, 2) = 21.00.
        /// The list is left as it is when its first line already holds that tax.
        /// </summary>
        public void CalcDefaultCustomVatRate(Expense expenseData, DateTime expenseDate, int defaultRateId, decimal receiptAmount)
        {
            var defaultCustomVatRate = GetPeriodFromDate(defaultRateId, expenseDate);
            var value = receiptAmount - Decimal.Round((receiptAmount / (1 + (defaultCustomVatRate.Percentage / 100))), 2);

            if (!expenseData.CustomVATRateAmounts.Any() ||
                expenseData.CustomVATRateAmounts.First().Amount != value)
            {
                expenseData.CustomVATRateAmounts.Clear();
                var newCustomVatRateAmount = new CustomVATRateAmount
                {
                    ExternalId = expenseData.ExternalId,
                    CustomVATRateId = defaultRateId,
                    Amount = receiptAmount - Decimal.Round((receiptAmount / (1 + (defaultCustomVatRate.Percentage / 100))), 2)
                };
                expenseData.CustomVATRateAmounts.Add(newCustomVatRateAmount); 
            }
        }

        /// <summary>
        /// Periods are sorted with the newest start first, so the first period that started on or
        /// before the date is the one in force. When the date comes before every period, Last
        /// returns the earliest one.
        /// </summary>
        public CustomVATRatePeriod GetPeriodFromDate(int customVATRateId, DateTime? date)
        {
            var profile = _profileManager.GetActiveProfile();

            // A missing date, or DateTime.MinValue, means the current UTC date from the time
            // handler.
            date = date != null && date > DateTime.MinValue ? date : _timeHandler.GetUTCDate();

            var customVATRatePeriodsOrdered = _customVATPeriodRepository.Select(x => x.CustomVATRateId == customVATRateId && x.IdProfile == profile.IdProfile).OrderByDescending(x => x.StartDate);
            var customVATRatePeriodsWhere = customVATRatePeriodsOrdered.Where(x => x.StartDate <= date);
            return customVATRatePeriodsWhere.Any() ? customVATRatePeriodsWhere.First() : customVATRatePeriodsOrdered.Last();
        }

        public string CalcTotalRate(Expense expenseData, decimal currentAmount)
        {
            // A fully exempt expense, or one whose exempt amount equals the whole claim, shows the
            // non-deductible literal instead of a total.
            if ((expenseData.VATExempt.HasValue && expenseData.VATExempt.Value == true)
                || (expenseData.VATExemptAmount.HasValue && expenseData.VATExemptAmount.Value == currentAmount))
            {
                return LiteralsHelper.GetLiteral("InternationalVAT_NonDeductible");
            }

            var expenseCurrency = _currencyRepository.FirstOrDefault(x => x.Id == expenseData.CurrencyId);

            var expenseData2Copy = expenseData.CustomVATRateAmounts?.ToList();

            if (expenseData2Copy != null && expenseData2Copy.Any())
            {
                // Sums every rate's tax, formats it with two decimals in the profile culture and
                // adds the currency code; lines of 21 and 5.5 give 26.50 followed by the code.
                var total = expenseData2Copy.Sum(x => x.Amount);

                return total.ToString("0.00", _profileManager.GetCultureInfo()) + " " + expenseCurrency.Code;
            }

            return LiteralsHelper.GetLiteral("InternationalVAT_AddTaxes");
        }
    }
}
