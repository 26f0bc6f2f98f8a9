/*
 * Backs the advance detail screen: Initialize receives an Advance, stores it, then builds the
 * report picker from the active profile's reports and the list of filled-in dynamic field values.
 * The user can pick a report only when the advance has status id 2. The save command checks the
 * network, writes the chosen report id locally, leaves the page, then sends the advance to the
 * server; if that call fails it restores the previous report id and opens an error modal. A
 * separate command formats each currency amount of the advance and pushes the results to a details
 * list page. Derived properties are recomputed from AdvanceData, CanSelectReport and
 * SelectedReport, whose setters raise change notifications for them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Core;
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Profile = Galdetec.App.DTO.Profile;
using Style = Xamarin.Forms.Style;

namespace Galdetec.App.ViewModels
{
    public class AdvanceDetailViewModel : GaldetecBaseViewModel,
        IParametizableViewModel<Advance>
    {
        private readonly IReportManager _reportManager;
        private readonly IAdvanceManager _advanceManager;
        private readonly ICurrencyManager _currencyManager;
        private readonly IAdvanceService _advanceService;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        /// <summary>
        /// Read once in the constructor; every profile filter below (reports, currencies, dynamic
        /// fields) uses this snapshot rather than asking the manager again.
        /// </summary>
        private readonly Profile _profile;

        /// <summary>
        /// Filtered report query kept after LoadReportsData so SaveAdvanceDetail can map the picked
        /// display name back to a report; being a deferred LINQ chain, its filters run again on
        /// each enumeration.
        /// </summary>
        private IEnumerable<Report> _databaseReports;

        private Advance _advanceData;
        private ObservableCollection<ExtendedPickerModel> _selectableReports;
        private string _selectedReport;
        private ICommand _attachAdvanceToReportCommand;
        private ICommand _navigateToMulticurrencyDetailsCommand;
        private ICommand _saveCommand;
        private List<NotificationAreaElement> _notificationAreaElement;
        private ObservableCollection<DetailsListParameters> _dynamicFieldsValuesList;

        /// <summary>
        /// Setting a new advance raises notifications for every property computed from it, so
        /// bindings refresh without each one being set separately.
        /// </summary>
        public Advance AdvanceData
        {
            get => _advanceData;

            set
            {
                if (Equals(_advanceData, value))
                {
                    return;
                }

                _advanceData = value;
                OnPropertyChanged(nameof(HasTravelDays));
                OnPropertyChanged(nameof(TravelDays));
                OnPropertyChanged(nameof(HasMulticurrency));
                OnPropertyChanged(nameof(CanAttachAdvanceToReport));
                OnPropertyChanged(nameof(RightLabelStyle));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With no advance the lifted comparison of null with 0 is false, so no travel days are
        /// shown.
        /// </summary>
        public bool HasTravelDays => AdvanceData?.DaysTrip > 0;

        /// <summary>
        /// A trip of 3 days renders as "3 " followed by the localized days literal; a missing
        /// advance renders 0.
        /// </summary>
        public string TravelDays =>
            $"{AdvanceData?.DaysTrip ?? 0} {LiteralsHelper.GetLiteral("CommonMobileApp_Days")}";

        public string DetailsToUpper =>
            LiteralsHelper.GetLiteral("ExpensePage_Detail").ToUpper() ?? "";

        /// <summary>
        /// True only when the advance carries at least two currency entries, which is when the
        /// multicurrency details link applies.
        /// </summary>
        public bool HasMulticurrency => AdvanceData?.Currencies.Count() > 1;

        public string SelectedReportLabel {
            get {
                // Falls back to the "add to report" literal when nothing is chosen or the picker
                // placeholder is chosen, so the label never shows the placeholder text.
                return (!string.IsNullOrWhiteSpace(SelectedReport) && SelectedReport != NoSelectedValue)
                    ? SelectedReport
                    : LiteralsHelper.GetLiteral("AdvanceDetail_AddToReport");
            }
        }

        public bool CanAttachAdvanceToReport => AdvanceData?.StatusId == 2;

        private bool _canSelectReport;

        /// <summary>
        /// Stays false until LoadReportsData sets it; LoadReportsData turns it back off when the
        /// advance belongs to a report absent from the picker.
        /// </summary>
        public bool CanSelectReport {
            get => _canSelectReport;
            set {
                if (_canSelectReport == value) {
                    return;
                }

                _canSelectReport = value;
                OnPropertyChanged(nameof(RightLabelStyle));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gray when the advance already names a report and its status is not 2; otherwise blue, or
        /// blue-disabled unless both attaching and selecting are allowed. For example, ReportName
        /// set with status 4 gives gray, while status 2 with a locked picker gives the disabled
        /// style.
        /// </summary>
        public Style RightLabelStyle {
            get {
                return string.IsNullOrWhiteSpace(AdvanceData?.ReportName) || AdvanceData?.StatusId == 2
                    ? CanAttachAdvanceToReport && CanSelectReport
                        ? (Style)Application.Current.Resources["Body1BlueRight"]
                        : (Style)Application.Current.Resources["Body1BlueRightDisabled"]
                    : (Style)Application.Current.Resources["Body1GrayRight"];
            }
        }

        /// <summary>
        /// Text of the first picker entry; SaveAdvanceDetail compares against it to tell "no
        /// report" apart from a report name.
        /// </summary>
        public string NoSelectedValue => LiteralsHelper.GetLiteral("Picker_NoSelection");

        public ObservableCollection<ExtendedPickerModel> SelectableReports {
            get => _selectableReports;

            set {
                if (Equals(SelectableReports, value)) {
                    return;
                }

                _selectableReports = value;
                OnPropertyChanged();
            }
        }

        public string SelectedReport {
            get => _selectedReport;

            set {
                // Ordinal comparison, so names differing only in case still count as a change.
                if (string.Equals(_selectedReport, value, StringComparison.Ordinal)) {
                    return;
                }

                _selectedReport = value;
                OnPropertyChanged(nameof(SelectedReportLabel));
                OnPropertyChanged();
            }
        }

        public ICommand AttachAdvanceToReportCommand {
            get => _attachAdvanceToReportCommand;

            set {
                if (Equals(_attachAdvanceToReportCommand, value)) {
                    return;
                }

                _attachAdvanceToReportCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand NavigateToMulticurrencyDetailsCommand {
            get => _navigateToMulticurrencyDetailsCommand;

            set {
                if (Equals(_navigateToMulticurrencyDetailsCommand, value)) {
                    return;
                }

                _navigateToMulticurrencyDetailsCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SaveCommand {
            get => _saveCommand;

            set {
                if (Equals(_saveCommand, value)) {
                    return;
                }

                _saveCommand = value;
                OnPropertyChanged();
            }
        }

        public List<NotificationAreaElement> NotificationAreaElement {
            get => _notificationAreaElement;

            set {
                if (Equals(NotificationAreaElement, value)) {
                    return;
                }

                _notificationAreaElement = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<DetailsListParameters> DynamicFieldsValuesList {
            get => _dynamicFieldsValuesList;

            set {
                if (Equals(DynamicFieldsValuesList, value)) {
                    return;
                }

                _dynamicFieldsValuesList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Staging list filled by SetNotificationAreaElements and then handed to
        /// NotificationAreaElement.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElements;

        /// <summary>
        /// Starts with an empty delegate so Invoke always has a target even when the page has not
        /// subscribed.
        /// </summary>
        public event Action NavigateToSelectableReports = delegate {
        };

        public AdvanceDetailViewModel(
            IProfileManager profileManager,
            IReportManager reportManager,
            IAdvanceManager advanceManager,
            ICurrencyManager currencyManager,
            IAdvanceService advanceService,
            IConnectivityManager connectivityManager,
            IDynamicFieldManager dynamicFieldManager,
            IDynamicFieldValueManager dynamicFieldValueManager) :
            base(profileManager)
        {
            _reportManager         = reportManager;
            _advanceManager        = advanceManager;
            _currencyManager       = currencyManager;
            _advanceService        = advanceService;
            _connectivityManager   = connectivityManager;
            _dynamicFieldManager   = dynamicFieldManager;
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _profile               = ProfileManager.GetActiveProfile();

            // Each command wraps an async method, so the Command returns before the awaited work
            // finishes.
            AttachAdvanceToReportCommand = new Command(async () =>
            {
                await AttachAdvanceToReport();
            });

            NavigateToMulticurrencyDetailsCommand = new Command(async () =>
            {
                await NavigateToMulticurrencyDetails();
            });

            SaveCommand = new Command(async () =>
            {
                await SaveAdvanceDetail();
            });
        }

        /// <summary>
        /// AdvanceData must be set first: LoadReportsData reads its sync state, status and report
        /// id, and LoadDynamicFields reads its identifier.
        /// </summary>
        public void Initialize(Advance parameters)
        {
            AdvanceData = parameters;
            LoadReportsData();
            LoadDynamicFields();
        }

        private async Task AttachAdvanceToReport()
        {
            // Only status id 2 lets the page open the report picker; any other status shows an
            // explanatory dialog instead.
            if (AdvanceData.StatusId == 2)
            {
                NavigateToSelectableReports.Invoke();
            }
            else
            {
                await ShowNotification(LiteralsHelper.GetLiteral("AdvanceDetailPage_TitleCanNotAttachAdvanceToReport"), LiteralsHelper.GetLiteral("AdvanceDetailPage_BodyCanNotAttachAdvanceToReport"), LiteralsHelper.GetLiteral("CommonMobileApp_Accept"));
            }
        }

        private async Task NavigateToMulticurrencyDetails()
        {
            var advanceCurrencies = AdvanceData.Currencies.Select(item => item.Target);
            var advanceCurrenciesIds = advanceCurrencies.Select(item => item.CurrencyId);
            // Limits the lookup to the active profile's currencies whose ids appear on the
            // advance.
            var currencies = _currencyManager.GetCurrenciesBy(item => item.IdProfile == _profile.IdProfile && advanceCurrenciesIds.Contains(item.Id));
            var detailsListParameters = new List<DetailsListParameters>();

            foreach (var item in advanceCurrencies)
            {
                // First needs each advance currency to have a matching profile currency and throws
                // InvalidOperationException when one is absent.
                var currency = currencies.First(i => i.Id == item.CurrencyId);
                // Builds a per-currency format string: sign "€" with 2 decimals gives "€{0:N2}",
                // so an amount of 1234.5 prints as "€1,234.50" under an en-US culture.
                var formattedCurrency = currency.Sign + "{0:N" + currency.DecimalNumbers + "}";

                detailsListParameters.Add(new DetailsListParameters {
                    BaseStackLayoutStyle = (Style)Application.Current.Resources["ReadOnlyActionableInnerGridStyle"],
                    LeftStyle = (Style)Application.Current.Resources["Body1BlackLeft"],
                    LeftString = currency?.Code ?? string.Empty,
                    RightString = string.Format(CultureInfo.CurrentCulture, formattedCurrency, item.Amount),
                    RightStyle = (Style)Application.Current.Resources["Body1GrayRight"],
                });
            }

            await Navigation.PushAsync<DetailsListViewModel, List<DetailsListParameters>>(detailsListParameters);
        }

        private async Task SaveAdvanceDetail()
        {
            // Saving needs the network because the advance is sent to the server after the local
            // update.
            if (!Validate()) {
                return;
            }

            // The report is matched back by display name, so two selectable reports with the same
            // name resolve to the first one; the placeholder or a read-only report name matches
            // nothing; the placeholder clears the report id and a read-only name keeps it.
            var selectedReport = _databaseReports.FirstOrDefault(i => i.Name == SelectedReport);
            // Kept so the local record can be restored if the server rejects the update.
            var oldReportId    = AdvanceData.ReportId;

            // Picking a report with ExternalId 17 stores 17; picking the placeholder stores null;
            // a locked report name keeps the old id.
            AdvanceData.ReportId           = selectedReport?.ExternalId ?? (SelectedReport == NoSelectedValue ? (int?) null : oldReportId);
            // Reloads the advance's dynamic field values from the manager so the update and the
            // request carry them.
            AdvanceData.DynamicFieldValues = _advanceManager.GetDynamicFieldValuesByAdvance(AdvanceData);

            _advanceManager.UpdateAdvanceNoSynchronizationContext(AdvanceData);

            // The page is popped before the server call, so the user leaves right away and a
            // failure is reported later through the messaging center.
            await Navigation.PopAsync();

            var result = await _advanceService.PutAdvance<PostAdvanceResponse>(AdvanceData);

            // On failure only the report id is restored locally; the dynamic field values set
            // above stay on the advance.
            if (result.Succeeded is false) {
                AdvanceData.ReportId = oldReportId;

                _advanceManager.UpdateAdvanceNoSynchronizationContext(AdvanceData);
                MessagingCenter.Send(new OpenModalModel(FloatingModalTypeEnum.AdvanceSaveError), "OpenModal");
            }
        }
        private void LoadReportsData()
        {
            SetNotificationAreaElements();
            // The placeholder entry uses -1 as its id so it cannot collide with a report's
            // ExternalId in the picker.
            SelectableReports = new ObservableCollection<ExtendedPickerModel> {
                new ExtendedPickerModel(-1, NoSelectedValue, default(int)),
            };

            var recoverReorportOptions = ProfileManager.GetRecoverReportOptions(_profile.IdProfile);

            // Reports in export-waiting, synchronized or closed states are never offered for
            // attaching.
            _databaseReports = _reportManager.GetReports(_profile.IdProfile).Where(i =>
                i.State is not ReportStateEnum.WaitingExport and
                        not ReportStateEnum.Synchronized and
                        not ReportStateEnum.Closed and
                        not ReportStateEnum.WaitingExport_Synchronized
            );

            // Pending and approved reports are dropped only when the profile's recover options
            // exist and forbid changing advances from that state.
            if (_databaseReports.Any(i => i.State is ReportStateEnum.Pending or ReportStateEnum.Approved) &&  recoverReorportOptions is not null) {
                if (!recoverReorportOptions.CanModifyAdvanceFromPending) {
                    _databaseReports = _databaseReports.Where(i => i.State != ReportStateEnum.Pending);
                }
                if (!recoverReorportOptions.CanModifyAdvanceFromApproved)
                {
                    _databaseReports = _databaseReports.Where(i => i.State != ReportStateEnum.Approved);
                }
            }

            if (_databaseReports.Any()) {
                _databaseReports.ForEach(i => SelectableReports.Add(new ExtendedPickerModel(i.ExternalId, i.Name, default(int))));
            }
            else {
                // With no eligible reports the list is replaced by an empty one, removing the
                // placeholder too.
                SelectableReports = new ObservableCollection<ExtendedPickerModel>();
            }

            CanSelectReport = true;
            if (AdvanceData?.ReportId != null) {
                // An empty string here means the advance's report is not among the eligible
                // reports.
                SelectedReport = _databaseReports.FirstOrDefault(i => i.ExternalId == AdvanceData.ReportId)?.Name ?? string.Empty;

                if (string.IsNullOrWhiteSpace(SelectedReport)) {
                    // For status 4 or 2 the stored report name is shown and the picker is locked,
                    // so the user sees the report without being able to change it.
                    if (AdvanceData.StatusId == 4 || AdvanceData.StatusId == 2) {
                        if (!string.IsNullOrWhiteSpace(AdvanceData.ReportName)) {
                            SelectedReport = AdvanceData.ReportName;
                            CanSelectReport = false;
                        }
                    }
                }
                // Raised again explicitly so bindings refresh even when the setter skipped an
                // unchanged value.
                OnPropertyChanged(nameof(SelectedReport));
            }
        }

        private void SetNotificationAreaElements()
        {
            // A failed sync, or a failed add-to-report or upload, adds a banner whose tap opens
            // the request error modal.
            if (AdvanceData.SyncState == SynchronizationState.Failed || AdvanceData.SyncState == SynchronizationState.ReportAddOrUploadFailed) {
                _notificationAreaElements = new List<NotificationAreaElement> {
                    new() {
                        NotificationType = NotificationAreaType.SyncReportAddOrUploadFailed,
                        TapActionCommand = new Command(obj => {
                            ShowMessage();
                        })
                    }
                };
            }

            NotificationAreaElement = _notificationAreaElements;
            // Reset after publishing, so a later call without a failed state publishes an empty
            // list rather than the old banner.
            _notificationAreaElements = new List<NotificationAreaElement>();
        }

        private bool Validate()
        {
            // Only network availability is checked; when it is off the user gets an error toast
            // and the save stops.
            if (_connectivityManager.IsNetworkAvailable == false) {
                Toast(LiteralsHelper.GetLiteral("ReportPage_WithoutInternet"), ToastNotificationType.Error);
                return false;
            }

            return true;
        }

        private void ShowMessage()
        {
            // Reuses the rejected-report modal type to show the generic request error text.
            ModalLiveInfo = LiteralsHelper.GetLiteral("ReportPage_RequestError");
            ModalType = FloatingModalTypeEnum.RejectedReportReason;
        }

        private void LoadDynamicFields()
        {
            DynamicFieldsValuesList = new ObservableCollection<DetailsListParameters>();

            // Only the active profile's advance fields that are not marked removed are considered.
            foreach (DynamicField dynamicField in _dynamicFieldManager.GetAdvanceDynamicFieldsBy(i => i.IdProfile == _profile.IdProfile && i.IsRemoved == false))
            {
                // With no advance the identifier passed is null.
                DynamicFieldValue dynamicFieldValue = _dynamicFieldValueManager.GetDynamicFieldValue(dynamicField.Id, AdvanceData?.AdvanceIdentifier);

                // Fields without a value, or with only whitespace, are left out of the list
                // instead of showing empty rows.
                if (string.IsNullOrWhiteSpace(dynamicFieldValue?.Value) is false) {
                    DynamicFieldsValuesList.Add(new DetailsListParameters {
                        LeftString = dynamicField.Name,
                        RightString = dynamicFieldValue.Value
                    });
                }
            }
        }
    }
}
