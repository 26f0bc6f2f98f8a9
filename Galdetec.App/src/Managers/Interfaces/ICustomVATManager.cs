/*
 * Declares custom VAT rate work on an expense. Rates can be validated against an amount either by
 * date or against a supplied list of rate views. Other methods compute a default rate, build a
 * total rate string, and find the rate period for a nullable date.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface ICustomVATManager
    {
        bool HasInvalidCustomVATRates(decimal CurrentAmount, Expense expense, DateTime expenseDate);
        bool HasInvalidCustomVATRates(decimal CurrentAmount, IEnumerable<CustomVatRateView> customVatRateView, Expense expense);
        void CalcDefaultCustomVatRate(Expense expenseData, DateTime expenseDate, int defaultRateId, decimal receiptAmount);
        string CalcTotalRate(Expense ExpenseData, decimal CurrentAmount);
        CustomVATRatePeriod GetPeriodFromDate(int customVATRateId, DateTime? date);
    }
}
