/*
 * Builds the read-only summary list for one report's advances. The list has a header, then the
 * report liquidation totals to receive and to return per currency, then a second header, then one
 * row per advance with its amounts. Initialize stores the report id and flags, then calls
 * FillAdvanceResumList, which creates a fresh collection and has FillAdvanceCurrencyList and
 * FillAdvanceList append to it in that order. Row styles are looked up by key in the application
 * resources, and amounts are formatted in the current culture with each currency's decimal count.
 * _toReview switches to reviewer wording and is passed to the advance query.
 */
namespace Galdetec.App.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Input;
    using Galdetec.App.Core.ViewModels;
    using Galdetec.App.DTO;
    using Galdetec.App.Enum;
    using Galdetec.App.Helpers;
    using Galdetec.App.Managers.Interfaces;
    using Galdetec.App.ViewModels.NavigationParameters;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Style = Xamarin.Forms.Style;

    public class AdvanceResumeViewModel : GaldetecBaseViewModel, IParametizableViewModel<AdvanceDetailParameters>
    {
        private readonly IAdvanceManager _advanceManager;
        private readonly ICurrencyManager _currencyManager;
        /// <summary>
        /// Captured once in the constructor; every liquidation, advance and currency query below
        /// filters by its IdProfile.
        /// </summary>
        private DTO.Profile _profile;
        private int _reportId;
        /// <summary>
        /// Selects reviewer literals for the liquidation rows and is forwarded to
        /// GetAdvancesByReportId.
        /// </summary>
        private bool _toReview;

        private bool _showToolBarInfoItem;
        private ObservableCollection<DetailsListParameters> _advanceResumeList;
        private ICommand _showModalInfoCommand;

        public bool ShowToolBarInfoItem
        {
            get
            {
                return _showToolBarInfoItem;
            }

            set
            {
                // Returning early avoids raising a change notification when the value is
                // unchanged.
                if (_showToolBarInfoItem == value)
                {
                    return;
                }

                _showToolBarInfoItem = value;
                OnPropertyChanged(nameof(ShowToolBarInfoItem));
            }
        }

        public ObservableCollection<DetailsListParameters> AdvanceResumeList
        {
            get
            {
                return _advanceResumeList;
            }

            set
            {
                // ObservableCollection does not override Equals, so this is a reference comparison
                // and any newly built collection raises the notification.
                if (Equals(AdvanceResumeList, value))
                {
                    return;
                }

                _advanceResumeList = value;
                OnPropertyChanged(nameof(AdvanceResumeList));
            }
        }

        public ICommand ShowModalInfoCommand
        {
            get
            {
                return _showModalInfoCommand;
            }

            set
            {
                if (Equals(_showModalInfoCommand, value))
                {
                    return;
                }

                _showModalInfoCommand = value;
                OnPropertyChanged(nameof(ShowModalInfoCommand));
            }
        }

        public AdvanceResumeViewModel(
            IProfileManager profileManager,
            IAdvanceManager advanceManager,
            ICurrencyManager currencyManager)
            : base(profileManager)
        {
            _advanceManager = advanceManager;
            _currencyManager = currencyManager;
            // Read only here, so a later profile switch is not seen by this instance.
            _profile = ProfileManager.GetActiveProfile();
            // The command only sets ModalType; see ShowModalInfo.
            ShowModalInfoCommand = new Command(ShowModalInfo);
        }

        /// <summary>
        /// AdvanceResumeList stays null until this runs, because only FillAdvanceResumList creates
        /// it.
        /// </summary>
        public void Initialize(AdvanceDetailParameters parameters)
        {
            _reportId = parameters.ReportId;
            ShowToolBarInfoItem = parameters.ShowToolBarInfoItem;
            _toReview = parameters.ToReview;
            FillAdvanceResumList();
        }

        private void FillAdvanceResumList()
        {
            // A new collection is assigned on each call, so calling Initialize again replaces the
            // rows instead of appending duplicates.
            AdvanceResumeList = new ObservableCollection<DetailsListParameters>
            {
                new DetailsListParameters
                {
                    BaseGridStyle = (Style)Xamarin.Forms.Application.Current.Resources["ReadOnlyActionableBaseGridStyle"],
                    BaseStackLayoutStyle = (Style)Xamarin.Forms.Application.Current.Resources[
                        "ReadOnlyActionableInnerGridAdvancesStyle"],
                    LeftStyle = (Style)Xamarin.Forms.Application.Current.Resources["HeaderTitleWithTopMargin"],
                    LeftString = LiteralsHelper.GetLiteral("AdvanceResumePage_LiquidationResult").ToUpper()
                }
            };
            // Order matters: the liquidation rows must sit between the first header and the
            // advances header added next.
            FillAdvanceCurrencyList();
            AdvanceResumeList.Add(new DetailsListParameters
            {
                BaseGridStyle = (Style)Xamarin.Forms.Application.Current.Resources["ReadOnlyActionableBaseGridStyle"],
                BaseStackLayoutStyle = (Style)Xamarin.Forms.Application.Current.Resources["ReadOnlyActionableInnerGridAdvancesStyle"],
                LeftStyle = (Style)Xamarin.Forms.Application.Current.Resources["HeaderTitleWithTopMargin"],
                LeftString = LiteralsHelper.GetLiteral("MenuPage_Advances").ToUpper()
            });
            FillAdvanceList();
            // Raised once more after all rows have been appended to the collection.
            OnPropertyChanged(nameof(AdvanceResumeList));
        }

        private void FillAdvanceCurrencyList()
        {
            var lastString = string.Empty;
            // Returns the liquidation entries for this profile and report, possibly one per
            // currency.
            var reportLiquidation = _advanceManager.GetReportLiquidationBy(i => i.IdProfile == _profile.IdProfile
                                                                                && i.ReportId == _reportId);
            // Both queries are deferred and re-run on each Any, foreach and Count. A currency with
            // both amounts positive shows in both rows, and one with neither positive shows in
            // neither.
            var currenciesToReceive = reportLiquidation.Where(i => i.ToReceive > 0);
            var currenciesToReturn = reportLiquidation.Where(i => i.ToReturn > 0);
            if (currenciesToReceive.Any())
            {
                foreach (var amountToCashout in currenciesToReceive)
                {
                    // For example, DecimalNumbers 2 gives "{0:N2}", so 1234.5 in an en-US culture
                    // becomes "1,234.50", and the line becomes "1,234.50 EUR " plus a newline.
                    var format = "{0:N" + amountToCashout.DecimalNumbers + "}";
                    lastString += string.Format(CultureInfo.CurrentCulture, format, amountToCashout.ToReceive)
                                  + " "
                                  + amountToCashout.CurrencyCode
                                  + " "
                                  + Environment.NewLine;
                }

                // Multi-currency rows use the top-margin style, presumably so the label lines up
                // with the taller right column. RightLabelMaxLine equals the currency count, so
                // each amount keeps its own line.
                AdvanceResumeList.Add(new DetailsListParameters
                {
                    LeftStyle = currenciesToReceive.Count() == 1
                        ? (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeftCenter"]
                        : (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeftCenterTopMargin"],
                    LeftString = _toReview 
                        ? LiteralsHelper.GetLiteral("AdvanceResumePageReviewer_ToRecieve")
                        : LiteralsHelper.GetLiteral("AdvanceResumePage_ToRecieve"),
                    RightLabelMaxLine = currenciesToReceive.Count(),
                    RightStyle = (Style)Xamarin.Forms.Application.Current.Resources["Body1GreenRight"],
                    RightString = $"{lastString.Trim()} "
                });
            }

            if (currenciesToReturn.Any())
            {
                // Resets the buffer so the return row does not repeat the receive lines.
                lastString = string.Empty;
                foreach (var amountToReturn in currenciesToReturn)
                {
                    var format = "{0:N" + amountToReturn.DecimalNumbers + "}";
                    lastString += string.Format(CultureInfo.CurrentCulture, format, amountToReturn.ToReturn)
                                  + " "
                                  + amountToReturn.CurrencyCode
                                  + " "
                                  + Environment.NewLine;
                }

                AdvanceResumeList.Add(new DetailsListParameters
                {
                    LeftStyle = currenciesToReturn.Count() == 1
                        ? (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeftCenter"]
                        : (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeftCenterTopMargin"],
                    LeftString = _toReview 
                        ? LiteralsHelper.GetLiteral("AdvanceResumePageReviewer_ToReturn")
                        : LiteralsHelper.GetLiteral("AdvanceResumePage_ToReturn"),
                    RightLabelMaxLine = currenciesToReturn.Count(),
                    RightStyle = (Style)Xamarin.Forms.Application.Current.Resources["Body1RedRight"],
                    RightString = $"{lastString.Trim()} "
                });
            }
        }

        private void FillAdvanceList()
        {
            var advanceCurrenciesIds = new List<int>();
            var advanceList = _advanceManager.GetAdvancesByReportId(_profile.IdProfile, _reportId, true, _toReview);
            // Collects every currency id used by any advance. Duplicates are harmless because they
            // are only used with Contains.
            advanceList.ForEach(i =>
            {
                i.Currencies.ForEach(j =>
                {
                    advanceCurrenciesIds.Add(j.Target.CurrencyId);
                });
            });
            // One query fetches every needed currency, so GetAdvanceCurrencyData can resolve ids
            // in memory.
            var databaseCurrencies = _currencyManager.GetCurrenciesBy(i => i.IdProfile == _profile.IdProfile && advanceCurrenciesIds.Contains(i.Id));

            advanceList.ForEach(i =>
            {
                AdvanceResumeList.Add(new DetailsListParameters
                {
                    LeftStyle = i.Currencies.Count() == 1
                        ? (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeftCenter"]
                        : (Style)Xamarin.Forms.Application.Current.Resources["Body1BlackLeftCenterTopMargin"],
                    LeftString = i.Name,
                    RightLabelMaxLine = i.Currencies.Count(),
                    RightStyle = (Style)Xamarin.Forms.Application.Current.Resources["Body1GrayRight"],
                    RightString = GetAdvanceCurrencyData(i, databaseCurrencies)
                });
            });
        }

        /// <summary>
        /// Produces the right-hand text for one advance. A single amount gives "amount code".
        /// Several amounts give one line each, wrapped in spaces and newlines, and the outer
        /// whitespace is trimmed. For example, 10 USD and 5 EUR with 2 decimals each in en-US build
        /// " 10.00 USD \n  5.00 EUR \n ", which returns as "10.00 USD \n  5.00 EUR ". An advance
        /// with no amounts falls into the loop branch and returns " ".
        /// </summary>
        private string GetAdvanceCurrencyData(Advance advance, IEnumerable<Currency> databaseCurrencies)
        {
            IEnumerable<AdvanceAmount> advanceCurrencyData;
            var totalAmountText = string.Empty;
            advanceCurrencyData = advance.Currencies.Select(i => i.Target);
            if (advanceCurrencyData.Count() == 1)
            {
                var advanceCurrency = advanceCurrencyData.First();
                // First throws InvalidOperationException if the currency id was not among the
                // currencies loaded for this profile.
                var currency = databaseCurrencies.First(i => i.Id == advanceCurrency.CurrencyId);

                var format = "{0:N" + currency.DecimalNumbers + "}";
                totalAmountText = string.Format(CultureInfo.CurrentCulture, format, advanceCurrency.Amount) + " " + currency.Code;
            }
            else
            {
                foreach (var item in advanceCurrencyData)
                {
                    var currency = databaseCurrencies.First(i => i.Id == item.CurrencyId);
                    var format = "{0:N" + currency.DecimalNumbers + "}";
                    totalAmountText +=
                        " " + string.Format(CultureInfo.CurrentCulture, format, item.Amount) + " " + currency.Code + " " +
                        Environment.NewLine + " ";
                }
            }

            // Every result ends in exactly one trailing space, matching the liquidation rows.
            return totalAmountText.Trim() + " ";
        }

        private void ShowModalInfo()
        {
            // Sets ModalType to this page's help modal; the command does nothing else.
            ModalType = FloatingModalTypeEnum.HelpReportAdvanceDetail;
        }
    }
}
