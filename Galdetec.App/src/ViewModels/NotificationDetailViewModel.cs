/*
 * Shows the detail of one notification and turns its Action string into navigation to the matching
 * expense, report, report-to-review or advance page. Navigation calls Initialize with a
 * Notification. It fills a missing message from the notification manager, unescapes it once, marks
 * it read and, for an Oauth action, points the web view at the Uri parameter. The action button
 * runs ActionButton, which parses Notification.Parameters into a dictionary and dispatches to a
 * handler that looks the entity up locally for the active profile, downloads or synchronizes it
 * when online, and then navigates or shows a not-found toast through ValidateReport or
 * ValidateAdvance. ShowSpinner is shared state: ActionButton sets it, and each path clears it
 * itself or leaves it to a later synchronization event. Synchronization-finished events reload the
 * data and, for Report synchronizations, complete the report paths that had to wait for one.
 */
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
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// Receives its Notification through Initialize as an IParametizableViewModel. Navigation,
    /// Toast, SubscribeToEvent, ProfileManager and IsFirstTime are not declared here, so they come
    /// from the base class chain.
    /// </summary>
    public class NotificationDetailViewModel : GaldetecBaseViewModel, IParametizableViewModel<Notification>
    {
        private Notification _notification;
        private bool _actionButtonVisibility;
        private bool _havePermission;
        private bool _showSpinner;
        private Command _actionButtonCommand;
        private Command _archiveNotificationCommand;
        private Command _markAsNoReadedNotificationCommand;
        private string _parameters;
        private WebViewSource _webViewSource;
        private bool _isWebView;
        private WebNavigationResult _webNavigationResult;
        /// <summary>
        /// Holds the Notification instance whose Message has already been passed through
        /// Regex.Unescape. It is compared by reference, so a different instance loaded from the
        /// manager gets unescaped again, while repeated LoadData calls on the same instance do not.
        /// </summary>
        private Notification _unescapedNotification;
        private readonly IReportRepository _reportRepository;
        private readonly IReportToReviewRepository _reportToReviewRepository;
        private readonly INotificationManager _notificationManager;
        private readonly IReportManager _reportManager;
        private readonly IReportToReviewManager _reportToReviewManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly ISynchronizer _synchronizer;
        private readonly IExpenseManager _expenseManager;
        private readonly IReportService _reportService;
        private readonly IAdvanceManager _advanceManager;
        private readonly IAdvanceService _advanceService;
        #region BindableProperties

        public Notification Notification
        {
            get => _notification;
            set
            {
                if (Equals(_notification, value)) return;
                _notification = value;
                // IsArchived is computed from Notification and has no setter of its own, so its
                // change must be raised whenever the notification is replaced.
                OnPropertyChanged("IsArchived");
                OnPropertyChanged("Notification");
            }
        }

        public bool ActionButtonVisibility
        {
            get => _actionButtonVisibility;
            set
            {
                if (_actionButtonVisibility == value) return;
                _actionButtonVisibility = value;
                OnPropertyChanged("ActionButtonVisibility");
            }
        }

        public bool HavePermission
        {
            get => _havePermission;
            set
            {
                if (_havePermission == value) return;
                _havePermission = value;
                OnPropertyChanged("HavePermission");
            }
        }

        public bool ShowSpinner
        {
            get => _showSpinner;
            set
            {
                if (_showSpinner == value) return;
                _showSpinner = value;
                OnPropertyChanged("ShowSpinner");
            }
        }

        public Command ActionButtonCommand
        {
            get => _actionButtonCommand;
            set
            {
                if (Equals(_actionButtonCommand, value)) return;
                _actionButtonCommand = value;
                OnPropertyChanged("ActionButtonCommand");
            }
        }

        public Command ArchiveNotificationCommand
        {
            get => _archiveNotificationCommand;
            set
            {
                if (Equals(_archiveNotificationCommand, value)) return;
                _archiveNotificationCommand = value;
                OnPropertyChanged("ArchiveNotificationCommand");
            }
        }

        public Command MarkAsNoReadedNotificationCommand
        {
            get => _markAsNoReadedNotificationCommand;
            set
            {
                if (Equals(_markAsNoReadedNotificationCommand, value)) return;
                _markAsNoReadedNotificationCommand = value;
                OnPropertyChanged("MarkAsNoReadedNotificationCommand");
            }
        }

        public string Parameters
        {
            get => _parameters;
            set
            {
                if (string.Equals(_parameters, value)) return;
                _parameters = value;
                OnPropertyChanged("Parameters");
            }
        }

        public WebViewSource WebViewSource
        {
            get => _webViewSource;
            set
            {
                if (Equals(_webViewSource, value)) return;
                _webViewSource = value;
                OnPropertyChanged("WebViewSource");
            }
        }

        public bool IsWebView
        {
            get => _isWebView;
            set
            {
                if (_isWebView == value) return;
                _isWebView = value;
                OnPropertyChanged("IsWebView");
            }
        }

        public WebNavigationResult WebNavigationResult
        {
            get => _webNavigationResult;
            set
            {
                if (_webNavigationResult == value) return;
                _webNavigationResult = value;
                OnPropertyChanged("WebNavigationResult");
                // The web view reports its navigation outcome for the Oauth page here. A Success
                // marks the in-memory notification read, and any new result, success or not, hides
                // the spinner that LoadUrl turned on. Assigning the same value again returns early
                // and leaves the spinner unchanged.
                if (value == WebNavigationResult.Success)
                {
                    Notification.IsRead = true;
                }
                ShowSpinner = false;
            }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// The profile manager goes to the base class and is read back through ProfileManager.
        /// Event handlers are registered here, at construction, before Initialize has supplied a
        /// Notification. The archive and unread commands are fixed, while ActionButtonCommand is
        /// rebuilt on each LoadData.
        /// </summary>
        public NotificationDetailViewModel(IReportRepository reportRepository, IReportToReviewRepository reportToReviewRepository, IReportToReviewManager reportToReviewManager, IProfileManager profileManager, IReportManager reportManager, IConnectivityManager connectivityManager, ISynchronizer synchronizer,
            IExpenseManager expenseManager, IReportService reportService, IAdvanceManager advanceManager, IAdvanceService advanceService, INotificationManager notificationManager) : base(profileManager)
        {
            _reportRepository = reportRepository;
            _reportToReviewRepository = reportToReviewRepository;
            _notificationManager = notificationManager;
            _reportManager = reportManager;
            _reportToReviewManager = reportToReviewManager;
            _connectivityManager = connectivityManager;
            _synchronizer = synchronizer;
            _expenseManager = expenseManager;
            _reportService = reportService;
            _advanceManager = advanceManager;
            _advanceService = advanceService;
            ShowSpinner = false;
            IsWebView = false;
            Subscriptions();
            ArchiveNotificationCommand = new Command(() => ArchiveNotification());
            MarkAsNoReadedNotificationCommand = new Command(() => MarkAsNoReadedNotification());
        }

        /// <summary>
        /// Read-only binding value taken from Notification.IsArchive. Its change notification is
        /// raised by the Notification setter.
        /// </summary>
        public bool IsArchived
        {
            get => Notification.IsArchive;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Reloads on every appearance, including the return from a page pushed by one of the
        /// handlers below, so the message and action button reflect the stored data.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        private void Subscriptions()
        {
            // Every finished Report synchronization reloads the notification. If the Action is
            // Report or ReportApproved, the handler then re-reads the report and navigates or
            // toasts. This is how OpenOrRefreshReport completes, since it only starts a
            // synchronization when the report is not stored locally.
            SubscribeToEvent<EntitySynchronizationFinished>(msg =>
            {
                LoadData();
                if (msg.EntityType.Equals(typeof(Data.Entities.Report)))
                {
                    var currentProfile = ProfileManager.GetActiveProfile();
                    var values = NotificationHelper.GetNotificationParameters(Notification.Parameters);
                    if (Notification.Action == "Report")
                    {
                        OpenReport(values, currentProfile);
                    }
                    else if (Notification.Action == "ReportApproved")
                    {
                        OpenReportApproved(values, currentProfile);
                    }
                }
            });

            // A finished synchronization pass only refreshes the displayed data and never
            // navigates.
            SubscribeToEvent<SynchronizationFinished>((msg) =>
            {
                LoadData();
            });
        }

        /// <summary>
        /// Archives through the manager and then pops back to the previous page.
        /// </summary>
        private void ArchiveNotification()
        {
            _notificationManager.ArchiveNotification(Notification);
            Navigation.PopAsync();
        }

        /// <summary>
        /// Marks the notification unread (false) and leaves the page, reversing the read mark that
        /// Initialize applies to unread notifications.
        /// </summary>
        private void MarkAsNoReadedNotification()
        {
            _notificationManager.MarkNotificationAs(Notification, false);
            Navigation.PopAsync();
        }

        /// <summary>
        /// Entry point used by navigation. The button is hidden first, and only LoadData can show
        /// it again, so a notification without an Action keeps it hidden. LoadUrl runs only on the
        /// first initialization of this instance, guarded by IsFirstTime. A null notification skips
        /// loading and marking entirely.
        /// </summary>
        public void Initialize(Notification notification)
        {
            OnPropertyChanged("Notification");
            Notification = notification;
            ActionButtonVisibility = false;
            HavePermission = true;
            if (notification != null)
            {
                LoadData();
                if (IsFirstTime)
                {
                    LoadUrl();
                    IsFirstTime = false;
                }

                if (!notification.IsRead)
                {
                    _notificationManager.MarkNotificationAs(Notification, true);
                }
            }
        }

        /// <summary>
        /// A notification that arrives without a Message is replaced by the stored notification
        /// with the same Id when the manager finds one. Otherwise the incoming object is kept as it
        /// is.
        /// </summary>
        public void LoadData()
        {
            if (Notification.Message == null)
            {
                var notificationRepository = _notificationManager.GetNotification(Notification.Id);
                if (notificationRepository != null)
                {
                    Notification = notificationRepository;
                }    
            }
            // Regex.Unescape turns escape sequences into the characters they name: a backslash
            // followed by n becomes a newline. A second pass would change the text again, because
            // backslash backslash n becomes backslash n after one pass and a newline after
            // another. Recording the instance prevents that.
            if (Notification.Message != null && !ReferenceEquals(_unescapedNotification, Notification))
            {
                Notification.Message = Regex.Unescape(Notification.Message);
                _unescapedNotification = Notification;
            }
            OnPropertyChanged("Notification");
            // The command runs ActionButton against whatever Notification holds at the moment the
            // button is pressed.
            ActionButtonCommand = new Command(async () => await ActionButton());

            // Visibility is only ever switched on here. A null or empty Action leaves the false
            // value that Initialize set.
            if (Notification != null && Notification.Action != null && !Notification.Action.Equals(""))
            {
                ActionButtonVisibility = true;
            }
        }

        /// <summary>
        /// Only Oauth notifications turn into a web view. The Uri parameter is copied into
        /// WebViewUrl and, if non-empty, assigned as the WebViewSource, which converts the string
        /// into a URL source. A missing Uri key gives null, and the page stays in text mode without
        /// a spinner.
        /// </summary>
        private void LoadUrl()
        {
            if (string.Equals(Notification.Action, "Oauth"))
            {
                var values = NotificationHelper.GetNotificationParameters(Notification.Parameters);
                Notification.WebViewUrl = GetStringValueFromDictionary(values, "Uri");
                if (Notification.WebViewUrl != null && !string.Equals(Notification.WebViewUrl, ""))
                {
                    ShowSpinner = true;
                    WebViewSource = Notification.WebViewUrl;
                    IsWebView = true;
                }
            }
        }
        /// <summary>
        /// Dispatch the neccessary actions depending on the type of notification
        /// </summary>
        private async Task ActionButton()
        {
            // The spinner is turned on before dispatch, and each branch is expected to clear it.
            // An Action such as Oauth, or any string not listed, reaches default and clears it at
            // once.
            ShowSpinner = true;
            var currentProfile = ProfileManager.GetActiveProfile();
            // The parameters are parsed once and shared by the handlers, which read ReportId,
            // ReportOperation or AdvanceId from them.
            var values = NotificationHelper.GetNotificationParameters(Notification.Parameters);

            switch (Notification.Action)
            {
                case "Expense":
                case "CardTransactionReceivedMatch":
                case "CardTransactionReceivedNotMatch":
                    await OpenExpense();
                    break;
                case "Report":
                    await OpenOrRefreshReport(values, currentProfile);
                    break;
                case "ReportToReview":
                    await OpenOrRefreshReportToReview(values, currentProfile);
                    break;
                case "ReportApproved":
                    await OpenOrRefreshReportApproved(values, currentProfile);
                    break;
                case "AdvanceApproved":
                case "AdvanceRejected":
                    await OpenAdvance(values, currentProfile);
                    break;
                default:
                    ShowSpinner = false;
                    break;
            }
        }

        private async Task OpenExpense()
        {
            // When offline, ValidateConnection has already toasted and hidden the spinner. When
            // online, the manager processes the notification, and a false result triggers the
            // not-found toast only for the two card-transaction actions. A plain Expense
            // notification shows nothing extra. The spinner is cleared on every path.
            if (ValidateConnection())
            {
                var existTransaction = await _notificationManager.ProcessCardTransactionNotification(Notification);
                if (!existTransaction)
                {
                    if (Notification.Action == "CardTransactionReceivedMatch" || Notification.Action == "CardTransactionReceivedNotMatch")
                    {
                        Toast(LiteralsHelper.GetLiteral("NotificationPage_NoExistThisTransaction"));
                    }
                }
            }
            ShowSpinner = false;
        }

        /// <summary>
        /// Opens or refresh report.
        /// </summary>
        /// <returns>The or refresh report.</returns>
        /// <param name="values">Values.</param>
        /// <param name="currentProfile">Current profile.</param>
        private async Task OpenOrRefreshReport(Dictionary<string, string> values, Profile currentProfile)
        {
            // A missing or non-numeric ReportId parses to 0 and is then looked up like any other
            // id.
            var reportId = GetIntValueFromDictionary(values, "ReportId");
            var reportStatus = GetStringValueFromDictionary(values, "ReportOperation");

            // Only non-removed reports of the active profile match: ExternalId against the id and
            // IdProfile against the profile's IdMaster.
            var report = _reportRepository.FirstOrDefault(i => !i.IsRemoved && i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster);
            // A ReportOperation of Rejected discards any local copy, which forces the
            // synchronization branch below even when the report is stored.
            if (!string.IsNullOrEmpty(reportStatus) && reportStatus == "Rejected")
            {
                report = default(Report);
            }
            if (report != null)
            {
                // Sended reports open ApprovedReportViewModel, and every other state opens
                // ReportViewModel.
                if (report.State == ReportStateEnum.Sended)
                {
                    NavigateTo<ApprovedReportViewModel>(report, false);
                }
                else
                {
                    NavigateTo<ReportViewModel>(report, false);
                }
                FinishedSincronization();
            }
            else if (ValidateConnection())
            {
                // No navigation happens here. The spinner stays on until the
                // EntitySynchronizationFinished handler for Report calls OpenReport with the
                // refreshed data.
                _synchronizer.Synchronize<Data.Entities.Advance>();
                _synchronizer.Synchronize<Data.Entities.Report>();
            }
        }

        private void OpenReport(Dictionary<string, string> values, Profile currentProfile)
        {
            // This is the completion step after a Report synchronization, with no rejection or
            // network checks. If the report is still missing, report is null and the else branch
            // is taken, where ValidateReport shows the not-found toast instead of navigating.
            var reportId = GetIntValueFromDictionary(values, "ReportId");
            var reportStatus = GetStringValueFromDictionary(values, "ReportOperation");

            var report = _reportRepository.FirstOrDefault(i => !i.IsRemoved && i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster);

            if (report != null && report.State == ReportStateEnum.Sended)
            {
                ValidateReport<ApprovedReportViewModel>(report, "NotificationPage_NoExistThisReport");
            }
            else
            {
                ValidateReport<ReportViewModel>(report, "NotificationPage_NoExistThisReport");
            }
            FinishedSincronization();
        }

        /// <summary>
        /// Opens or refresh report to review.
        /// </summary>
        /// <returns>The or refresh report to review.</returns>
        /// <param name="values">Values.</param>
        /// <param name="currentProfile">Current profile.</param>
        private async Task OpenOrRefreshReportToReview(Dictionary<string, string> values, Profile currentProfile)
        {
            var reportId = GetIntValueFromDictionary(values, "ReportId");

            // A local copy counts only if it is not removed and still awaits review (Reviewed
            // false).
            var report = _reportToReviewRepository.FirstOrDefault(i => i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster && !i.IsRemoved && i.Reviewed == false);
            if(report == null && ValidateConnection())
            {
                ReportToReview downloadedReport = null;
                try
                {
                    // The active culture name is sent with the request. With no ProfileManager,
                    // the culture is null.
                    var culture = ProfileManager?.GetCultureInfo().Name;
                    downloadedReport = await _reportService.GetReportToReview<ReportToReview>(reportId, culture);
                }
                catch
                {
                    // If the download throws, the repository is read again with the same filter,
                    // and downloadedReport stays null, so the save below is skipped.
                    report = _reportToReviewRepository.FirstOrDefault(i => i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster && !i.IsRemoved && i.Reviewed == false);
                }

                // A downloaded report that is already reviewed or removed is ignored, which leaves
                // report null and leads to the not-found toast. An accepted report is stored
                // before navigating.
                if (downloadedReport != null && !downloadedReport.IsRemoved && downloadedReport.Reviewed == false)
                {
                    report = downloadedReport;
                    await _reportToReviewManager.SaveReportsToReview(new List<ReportToReview> { report });
                }
            }
            // Offline with no local copy, ValidateConnection has already shown the network toast,
            // and this adds the not-found toast.
            ValidateReport<ReportToReviewViewModel>(report, "NotificationPage_NoExistThisReportToReview");
        }
        /// <summary>
        /// Opens or refresh report approved.
        /// </summary>
        /// <returns>The or refresh report approved.</returns>
        /// <param name="values">Values.</param>
        /// <param name="currentProfile">Current profile.</param>
        private async Task OpenOrRefreshReportApproved(Dictionary<string, string> values, Profile currentProfile)
        {
            var reportId = GetIntValueFromDictionary(values, "ReportId");

            var report = _reportRepository.FirstOrDefault(i => !i.IsRemoved && i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster);
            // A local report in Validated state is treated as not found, so the server check below
            // runs for it.
            if (report != null && report.State == ReportStateEnum.Validated)
            {
                report = default(Report);
            }

            // For ApprovedPendingProcess, ReportViewModel is pushed first and
            // ApprovedReportViewModel on top of it. Any other state pushes only
            // ApprovedReportViewModel, and the method returns before the server check.
            if (report != null)
            {
                FinishedSincronization();
                if (report.State == ReportStateEnum.ApprovedPendingProcess)
                {
                    NavigateTo<ReportViewModel>(report, false);
                }

                NavigateTo<ApprovedReportViewModel>(report, false);
                return;
            }
            else if (ValidateConnection() && currentProfile != null)
            {
                // Asks the report manager to check this single report. The outcome is read back
                // from the repository afterwards rather than taken from a return value.
                await _reportManager.CheckIndividualApprovedReport(reportId);
            }

            // Both online and offline paths arrive here. For example, a Validated report discarded
            // above and left unchanged by the check is found again by this read and opens
            // ApprovedReportViewModel.
            report = _reportRepository.FirstOrDefault(i => !i.IsRemoved && i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster);
            FinishedSincronization();

            if (report != null && report.State == ReportStateEnum.ApprovedPendingProcess)
            {
                NavigateTo<ReportViewModel>(report, false);
            }

            ValidateReport<ApprovedReportViewModel>(report, "NotificationPage_NoExistThisReport");
        }

        /// <summary>
        /// Opens the report approved.
        /// </summary>
        /// <param name="values">Values.</param>
        /// <param name="currentProfile">Current profile.</param>
        private void OpenReportApproved(Dictionary<string, string> values, Profile currentProfile)
        {
            // Completion step used by the Report synchronization handler. It applies the same
            // navigation rule as the refresh path but without the Validated filter.
            var reportId = GetIntValueFromDictionary(values, "ReportId");
            var report = _reportRepository.FirstOrDefault(i => !i.IsRemoved && i.ExternalId == reportId && i.IdProfile == currentProfile.IdMaster);

            FinishedSincronization();

            if (report != null && report.State == ReportStateEnum.ApprovedPendingProcess)
            {
                NavigateTo<ReportViewModel>(report, false);
            }

            ValidateReport<ApprovedReportViewModel>(report, "NotificationPage_NoExistThisReport");
        }

        /// <summary>
        /// Opens advance, downloading it when the network is available.
        /// </summary>
        /// <param name="values">Values.</param>
        /// <param name="currentProfile">Current profile.</param>
        private async Task OpenAdvance(Dictionary<string, string> values, Profile currentProfile)
        {
            // A missing AdvanceId parses to 0. When online, the server copy is requested even if a
            // stored advance exists.
            var advanceId = GetIntValueFromDictionary(values, "AdvanceId");

            // Here advance starts as null. When online, it is replaced only by
            // a downloaded advance or by the fallback read after an exception.
            Advance advance = null;
            if (ValidateConnection())
            {
                Advance downloadedAdvance = null;
                try
                {
                    downloadedAdvance = await _advanceService.GetAdvanceById<Advance>(advanceId);
                }
                catch (Exception)
                {
                    advance = _advanceManager.GetAdvanceById(advanceId, currentProfile.IdMaster);
                }

                // A removed download is discarded, so advance stays null and the not-found toast
                // follows.
                if (downloadedAdvance != null && !downloadedAdvance.IsRemoved)
                {
                    advance = downloadedAdvance;
                    // The stored record's IdRepository is copied onto the download before saving,
                    // so the saved advance carries the same local identifier as the existing
                    // record.
                    var storedAdvance = _advanceManager.GetAdvanceById(advanceId, currentProfile.IdMaster);
                    if (storedAdvance != null)
                    {
                        advance.IdRepository = storedAdvance.IdRepository;
                    }
                    _advanceManager.SaveAdvance(advance, true);
                }
            }
            else
            {
                // Offline, the stored advance is used, and its currencies are loaded separately
                // because GetAdvanceById does not supply them here.
                advance = _advanceManager.GetAdvanceById(advanceId, currentProfile.IdMaster);
                if (advance != null)
                {
                    advance.Currencies = _advanceManager.GetAdvanceCurrenciesByAdvanceId(advanceId, currentProfile.IdMaster);
                }
            }

            if (advance != null)
            {
                // A rejected advance opens the editable new-advance page. Every other status opens
                // the detail page.
                if (advance.StatusId == (int)DTO.Enum.AdvanceStatusEnum.Rejected)
                {
                    ValidateAdvance<NewAdvanceViewModel>(advance, "NotificationPage_NoExistThisAdvance");
                }
                else
                {
                    ValidateAdvance<AdvanceDetailViewModel>(advance, "NotificationPage_NoExistThisAdvance");
                }
            }
            else
            {
                // No advance was found, so ValidateAdvance shows the not-found toast; the view
                // model type is not used on this path.
                ValidateAdvance<AdvanceDetailViewModel>(advance, "NotificationPage_NoExistThisAdvance");
            }
        }
        /// <summary>
        /// Opens advance
        /// </summary>
        /// <param name="values">Values</param>
        /// <param name="currentProfile">Current profile</param>
        /// <param name="isRejected">If it was rejected</param>
        private async Task OpenAdvance(Dictionary<string, string> values, Profile currentProfile, bool isRejected = false)
        {
            var advanceId = GetIntValueFromDictionary(values, "AdvanceId");

            var advance = _advanceManager.GetAdvanceById(advanceId, currentProfile.IdMaster);
            if (advance == null)
            {
                if (ValidateConnection())
                {
                    Advance downloadedAdvance = null;
                    try
                    {
                        downloadedAdvance = await _advanceService.GetAdvanceById<Advance>(advanceId);
                    }
                    catch (Exception)
                    {
                        advance = _advanceManager.GetAdvanceById(advanceId, currentProfile.IdMaster);
                    }

                    if (downloadedAdvance != null && !downloadedAdvance.IsRemoved)
                    {
                        advance = downloadedAdvance;
                        _advanceManager.SaveAdvance(advance, false);
                    }
                }
            }
            else
            {
                advance.Currencies = _advanceManager.GetAdvanceCurrenciesByAdvanceId(advanceId, currentProfile.IdMaster);
            }

            if (isRejected && advance != null && advance.StatusId == 4)
            {
                ValidateAdvance<NewAdvanceViewModel>(advance, "NotificationPage_NoExistThisAdvance");
            }
            else
            {
                ValidateAdvance<AdvanceDetailViewModel>(advance, "NotificationPage_NoExistThisAdvance");
            }
        }

        /// <summary>
        /// Validates the connection.
        /// </summary>
        /// <returns><c>true</c>, if connection was validated, <c>false</c> otherwise.</returns>
        private bool ValidateConnection()
        {
            // Besides returning whether the network is available, this method shows toasts. When
            // online, it may show a downloading toast chosen by Action. When offline, it hides the
            // spinner and shows the check-network toast, so callers need not do either.
            var result = false;
            // Check connectivity
            if (_connectivityManager.IsNetworkAvailable)
            {
                // Actions without a case here, such as the card-transaction actions, get no
                // downloading toast.
                switch (Notification.Action)
                {
                    case "Expense":
                    case "Mileage":
                        Toast(LiteralsHelper.GetLiteral("NotificationPage_DownloadingExpense"));
                        break;
                    case "Report":
                    case "ReportToReview":
                    case "ReportApproved":
                        Toast(LiteralsHelper.GetLiteral("NotificationPage_DownloadingReport"));
                        break;
                }

                result = true;
            }
            else
            {
                ShowSpinner = false;
                Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"));
            }

            return result;
        }

        /// <summary>
        /// Common last step of the report paths. It clears the spinner and then either pushes T
        /// with the report or toasts the given literal key. Both actions go through
        /// Device.BeginInvokeOnMainThread, so they reach the UI thread even when called from the
        /// synchronization event handlers.
        /// </summary>
        private void ValidateReport<T>(BaseReport report, string toastLiteral) where T : BaseViewModel
        {
            ShowSpinner = false;
            if (report != null)
            {
                NavigateTo<T>(report, true);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => Toast(LiteralsHelper.GetLiteral(toastLiteral)));
            }
        }

        /// <summary>
        /// Advances are pushed with invokeOnMainThread false, so the push runs directly in the
        /// caller's context, while the not-found toast is still dispatched to the main thread.
        /// </summary>
        private void ValidateAdvance<T>(Advance advance, string toastLiteral) where T : BaseViewModel
        {
            ShowSpinner = false;

            if (advance != null)
            {
                NavigateTo<T>(null, false, null, advance);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => Toast(LiteralsHelper.GetLiteral(toastLiteral)));
            }
        }
        /// <summary>
        /// Navigates to T using specified parameters
        /// </summary>
        /// <param name="report">Report parameters</param>
        /// <param name="invokeOnMainThread">Invoke on main thread</param>
        /// <param name="expenseParameters">Expense parameters</param>
        /// <param name="advance">Advance parameters</param>
        /// <typeparam name="T">Object type to navigate</typeparam>
        private async void NavigateTo<T>(BaseReport report, bool invokeOnMainThread, ExpenseParameters expenseParameters = null, Advance advance = null) where T : BaseViewModel
        {
            // The payload is chosen by which optional argument is set. With neither set, the
            // report, possibly null, is wrapped in ReportParameters. With expenseParameters set,
            // they are passed on even if an advance is also given. Otherwise the Advance object
            // itself is the navigation parameter. The method is async void, so callers do not wait
            // for the push.
            if (expenseParameters == null && advance == null)
            {
                var reportParameters = new ReportParameters()
                {
                    BaseReport = report
                };

                if (invokeOnMainThread)
                {
                    Device.BeginInvokeOnMainThread(async () => await Navigation.PushAsync<T, ReportParameters>(reportParameters));
                }
                else
                {
                    await Navigation.PushAsync<T, ReportParameters>(reportParameters);
                }
            }
            else if (expenseParameters != null)
            {
                if (invokeOnMainThread)
                {
                    Device.BeginInvokeOnMainThread(async () => await Navigation.PushAsync<T, ExpenseParameters>(expenseParameters));
                }
                else
                {
                    await Navigation.PushAsync<T, ExpenseParameters>(expenseParameters);
                }
            }
            else if (advance != null)
            {
                var advanceParameters = new AdvanceDetailParameters();
                advanceParameters.Advance = advance;
                if (invokeOnMainThread)
                {
                    Device.BeginInvokeOnMainThread(async () => await Navigation.PushAsync<T, Advance>(advance));
                }
                else
                {
                    await Navigation.PushAsync<T, Advance>(advance);
                }
            }
        }

        private void FinishedSincronization()
        {
            // Only hides the spinner; it does not start or wait for any synchronization.
            ShowSpinner = false;
        }

        private string GetStringValueFromDictionary(Dictionary<string, string> values, string key)
        {
            // A missing key leaves value at its default, so the method returns null.
            values.TryGetValue(key, out var value);

            return value;
        }

        private int GetIntValueFromDictionary(Dictionary<string, string> values, string key)
        {
            values.TryGetValue(key, out var value);
            // A missing key gives null, and int.TryParse of null or of text such as "12a" yields
            // 0, while "42" yields 42. So 0 stands for both an absent id and a literal id of 0.
            int.TryParse(value, out var intValue);

            return intValue;
        }
        #endregion
    }
}
