/*
 * Chooses the payment-method icon for an expense list item. On the first conversion that needs
 * them, it fills three managers from the Autofac container through Bootstrapper and SetContainer.
 * GetPaymentType then takes the item's own PaymentType or looks it up by id. Repayable types show
 * cash. Reconcilable types in OffLine or V3 mode show not_conciliated when the expense is
 * real-time reconcilable but not yet reconciled. Other card cases show the card icon, and any case
 * no branch matches keeps the cash default.
 */
using Autofac;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Galdetec.App.Helpers.Converters
{
    public class ExpensePaymentTypeConverter : IValueConverter, IContainerHost
    {
        /// <summary>
        /// The three managers stay null until SetContainer receives a container. ResolveInjections
        /// uses this one field to decide whether to ask again.
        /// </summary>
        private IPaymentTypeManager _paymentTypeManager;
        private IReportToReviewManager _reportToReviewManager;
        private IProfileManager _profileManager;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Cash is the default for non-items, items without a SummarizedExpense, a null payment
            // type, and the reconcilable case no branch below matches.
            var payment_type_icon = Application.Current.Resources["payment_method_cash"];
            if (value is MenuItemSummarizedExpense listItem && listItem.SummarizedExpense != null)
            {
                // Managers are resolved only when an item actually needs a lookup. Conversions
                // that bail out earlier never touch the container.
                ResolveInjections();
                var paymentType = GetPaymentType(listItem);
                if (paymentType != null)
                {
                    bool expenseReconciled = false;
                    bool expenseRealTimeConciliated = false;
                    // Only a full Expense carries reconciliation flags. Other summaries count as
                    // not reconciled and not real-time reconcilable, so they never reach
                    // not_conciliated.
                    if (listItem.SummarizedExpense is Expense expense)
                    {
                        expenseReconciled = expense.IsReconciled;
                        expenseRealTimeConciliated = expense.IsRealTimeReconcilable;
                    }

                    // Repayable is checked first, so it overrides every reconciliation rule.
                    if (paymentType.IsRepayable)
                    {
                        payment_type_icon = Application.Current.Resources["payment_method_cash"];
                    }
                    else if (((paymentType.IsReconcilable && (PaymentTypeIsRealTimeReconcilable(paymentType) || HasReconciliationV3Enabled())) && !expenseReconciled) && expenseRealTimeConciliated)
                    {
                        payment_type_icon = Application.Current.Resources["not_conciliated"];
                    }
                    else if (!paymentType.IsReconcilable || ShowCardRealTime(paymentType, expenseReconciled) || ShowCardConventional(paymentType))
                    {
                        payment_type_icon = Application.Current.Resources["payment_method_card"];
                    }
                }
                else
                {
                    payment_type_icon = Application.Current.Resources["payment_method_cash"];
                }
            }

            return payment_type_icon;
        }

        /// <summary>
        /// Get the PaymentType, for expenses to review it takes the userID
        /// from the report to review
        /// </summary>
        /// <param name="listItem">ExpenseListItem record </param>
        /// <returns></returns>
        private PaymentType GetPaymentType(MenuItemSummarizedExpense listItem)
        {
            // An item that already carries its PaymentType skips both manager lookups.
            if (listItem.PaymentType != null)
            {
                return listItem.PaymentType;
            }

            int userId = 0;
            // For expenses to review, the owner comes from the review report found by ReportId,
            // with a null id becoming 0. Otherwise userId stays 0. A null PaymentTypeId is
            // likewise looked up as 0.
            if (listItem.SummarizedExpense.IsToReview)
            {
                userId = _reportToReviewManager.GetReportToReviewByExternalId(listItem.SummarizedExpense.ReportId.GetValueOrDefault()).UserId;
            }

            return _paymentTypeManager.GetPaymentTypeById(listItem.SummarizedExpense.PaymentTypeId.GetValueOrDefault(), userId, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private bool ShowCardRealTime(PaymentType paymentType, bool expenseRealTimeConciliated)
        {
            return ((paymentType.IsReconcilable && (PaymentTypeIsRealTimeReconcilable(paymentType) || HasReconciliationV3Enabled())) && expenseRealTimeConciliated);
        }

        private bool ShowCardConventional(PaymentType paymentType)
        {
            return paymentType.IsReconcilable && !PaymentTypeIsRealTimeReconcilable(paymentType) && !HasReconciliationV3Enabled();
        }

        /// <summary>
        /// A null ConciliationType counts as 0 before it is compared with OffLine.
        /// </summary>
        private bool PaymentTypeIsRealTimeReconcilable(PaymentType paymentType) => paymentType.ConciliationType.GetValueOrDefault() == (int)PaymentType.PaymentTypeConciliationType.OffLine;

        /// <summary>
        /// Queries the profile manager on every call, so one conversion may ask it up to three
        /// times.
        /// </summary>
        private bool HasReconciliationV3Enabled() => _profileManager.HasReconciliationV3Enabled();

        public void SetContainer(IContainer container)
        {
            // A null container leaves the managers unset. _paymentTypeManager stays null, so the
            // next conversion tries the injection again.
            if (container != null)
            {
                _paymentTypeManager = container.Resolve<IPaymentTypeManager>();
                _reportToReviewManager = container.Resolve<IReportToReviewManager>();
                _profileManager = container.Resolve<IProfileManager>();
            }
        }

        private void ResolveInjections()
        {
            // Only _paymentTypeManager is checked. It stands in for all three managers, which are
            // set together.
            if (_paymentTypeManager == null)
            {
                Bootstrapper.InjectContainerToHost(this);
            }
        }
    }
}
