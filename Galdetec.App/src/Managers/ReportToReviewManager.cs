/*
 * Keeps the active user's local store of reports awaiting their review in step with a remote
 * report service, and answers queries on that store. CheckReportsToReview picks an older or a
 * newer fetch. Each fetch builds a request from the stored reports, calls the service and hands
 * the results to SaveReportsToReview. That method replaces any stored copy of each report, with
 * its expenses, mileage, advances and alerts, then downloads master data once per report UserId.
 * Two busy flags stop each fetch direction from overlapping itself, and completion events tell
 * listeners whether anything changed.
 */
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;

namespace Galdetec.App.Managers
{
    public class ReportToReviewManager : IReportToReviewManager
    {
        private readonly IReportToReviewRepository _reportToReviewRepository;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly IAlertRepository _alertRepository;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly ICategoryRepository _categoryRepository;
        private readonly IPerDiemManager _perDiemManager;
        private readonly IPerDiemPolicyRepository _perDiemPolicyRepository;
        private readonly IPaymentTypeRepository _paymentTypeRepository;
        private readonly IProjectRepository _projectRepository;
        private readonly ICustomVATRateAmountRepository _customVATRateAmountRepository;
        private readonly IMastersService _mastersService;
        private readonly IReportService _reportService;
        private readonly IDynamicFieldService _dynamicFieldService;
        private readonly ISynchronizer _synchronizer;
        private readonly IProfileManager _profileManager;
        private readonly IExpenseManager _expenseManager;
        private readonly IMileageManager _mileageManager;
        private readonly IAdvanceManager _advanceManager;
        private readonly IAttachmentManager _attachmentManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly ITimeHandler _timeHandler;
        private readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        private readonly IDynamicFieldItemManager _dynamicFieldItemManager;
        private readonly IMapper _mapper;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers never meets a
        /// null delegate. The bool? arguments carry true or false for whether stored data changed.
        /// They are null when the service reports failure, and also when the older fetch throws.
        /// </summary>
        public event Action<bool?> EndGettingReportsToReview = a => { };
        public event Action<bool?, bool?> EndGettingOlderReportsToReview = (a, b) => { };
        public event Action<bool?> EndGettingNewerReportsToReview = a => { };
        public event Action RefreshReportToReview = () => { };

        /// <summary>
        /// Busy flags, one per fetch direction. Each is set before its fetch starts and cleared
        /// before its completion events are raised, on success and on error alike.
        /// </summary>
        private bool _gettingOlderReportsToReview = false;
        private bool _gettingNewerReportsToReview = false;

        /// <summary>
        /// Only stores the injected collaborators; no work happens until a public method is called.
        /// </summary>
        public ReportToReviewManager(IProfileManager profileManager,
            IReportToReviewRepository reportToReviewRepository,
            IExpenseRepository expenseRepository,
            IMileageExpenseRepository mileageExpenseRepository,
            IAlertRepository alertRepository,
            IDynamicFieldValueRepository dynamicFieldValueRepository,
            IMastersService mastersService,
            ICategoryRepository categoryRepository,
            IPaymentTypeRepository paymentTypeRepository,
            IProjectRepository projectRepository,
            IExpenseManager expenseManager,
            IMileageManager mileageManager,
            IReportService reportService,
            ITimeHandler timeHandler,
            ISynchronizer synchronizer,
            IAttachmentManager attachmentManager,
            IAdvanceManager advanceManager,
            ICustomVATRateAmountRepository customVATRateAmountRepository,
            IDynamicFieldService dynamicFieldService,
            IDynamicFieldManager dynamicFieldManager,
            IPerDiemPolicyRepository perDiemPolicyRepository,
            IPerDiemManager perDiemManager,
            IDynamicFieldValueManager dynamicFieldValueManager,
            IMapper mapper,
            IDynamicFieldItemManager dynamicFieldItemManager)
        {
            _reportToReviewRepository = reportToReviewRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _alertRepository = alertRepository;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _categoryRepository = categoryRepository;
            _paymentTypeRepository = paymentTypeRepository;
            _projectRepository = projectRepository;
            _customVATRateAmountRepository = customVATRateAmountRepository;
            _mastersService = mastersService;
            _reportService = reportService;
            _dynamicFieldService = dynamicFieldService;
            _synchronizer = synchronizer;
            _profileManager = profileManager;
            _expenseManager = expenseManager;
            _mileageManager = mileageManager;
            _advanceManager = advanceManager;
            _attachmentManager = attachmentManager;
            _dynamicFieldManager = dynamicFieldManager;
            _timeHandler = timeHandler;
            _perDiemPolicyRepository = perDiemPolicyRepository;
            _perDiemManager = perDiemManager;
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _dynamicFieldItemManager = dynamicFieldItemManager;
            _mapper = mapper;
        }

        /// <summary>
        /// Returns the active profile's reports that are neither removed nor reviewed, newest
        /// UpdatedAt first, with their alert texts filled in.
        /// </summary>
        public IEnumerable<ReportToReview> GetReportToReview()
        {
            var profileId = _profileManager.GetActiveUserId();
            var reportToReviewResponse = _reportToReviewRepository
                .Select(x => !x.IsRemoved && !x.Reviewed && x.IdProfile == profileId)
                .OrderByDescending(x => x.UpdatedAt).ToList();

            if (reportToReviewResponse != null && reportToReviewResponse.Any())
            {
                for (int i = 0; i < reportToReviewResponse.Count(); i++)
                {
                    // Alerts are stored keyed by the report's local RepositoryId (see
                    // SaveReportAlerts), not its ExternalId, so that is the key used here. Reports
                    // without HasAlerts keep whatever Alerts they were loaded with.
                    if (reportToReviewResponse[i].HasAlerts)
                    {
                        reportToReviewResponse[i].Alerts = _alertRepository
                            .Select(j => j.ReportId == reportToReviewResponse[i].RepositoryId)
                            .Select(j => j.Description)
                            .ToArray();
                    }
                }
            }
            return reportToReviewResponse ?? new List<ReportToReview>();
        }

        /// <summary>
        /// Treats every incoming report as a full replacement: a stored copy is torn down first,
        /// then the report is inserted again unless it arrives flagged IsRemoved, in which case
        /// deletion alone is the update. Returns true when any report was deleted or inserted; an
        /// empty input returns false without touching storage. Example: three incoming reports from
        /// one UserId (one new, one existing, one existing and IsRemoved) give two deletions, two
        /// inserts and a single round of master data downloads.
        /// </summary>
        public async Task<bool> SaveReportsToReview(IEnumerable<ReportToReview> reportsToReview)
        {
            if (!reportsToReview.Any())
            {
                return false;
            }

            var areThereChanges = false;
            // Records which UserIds already had master data fetched during this call, so a UserId
            // shared by many reports costs one round of requests.
            var usersToReview = new List<int>();
            var idProfile = _profileManager.GetActiveUserId();
            foreach (var toReview in reportsToReview)
            {
                if (ExistsReportToReview(toReview, idProfile))
                {
                    areThereChanges = true;
                    // These loops read the stored expense and mileage rows to reach their
                    // dependents, so they run before the report-wide deletes further down.
                    foreach (var expense in _expenseRepository.Select(i => i.ReportId == toReview.ExternalId && i.IdProfile == idProfile))
                    {
                        _dynamicFieldValueRepository.DeleteByExternalId(expense.ExternalId.ToString());
                        _customVATRateAmountRepository.DeleteByExternalId(expense.ExternalId.ToString());
                        // Per diem entries are cleared only for ordinary expenses, which matches
                        // SaveMileageExpensesInReport never saving per diem for mileage.
                        _expenseManager.DeletePerDiemExpenseByExpenseExternalId(expense.ExternalId.ToString());
                    }

                    foreach (var mileageExpense in _mileageExpenseRepository.Select(i => i.ReportId == toReview.ExternalId && i.IdProfile == idProfile))
                    {
                        _dynamicFieldValueRepository.DeleteByExternalId(mileageExpense.ExternalId.ToString());
                        _customVATRateAmountRepository.DeleteByExternalId(mileageExpense.ExternalId.ToString());
                    }

                    // The report row, its advances, its expenses and its mileage are then deleted,
                    // all scoped by the report's ExternalId and the active profile id.
                    _reportToReviewRepository.Delete(toReview.ExternalId, idProfile);
                    _advanceManager.DeleteToReviewByReportId(toReview.ExternalId, idProfile);
                    _expenseRepository.DeleteToReviewByReportId(toReview.ExternalId, idProfile);
                    _mileageExpenseRepository.DeleteToReviewByReportId(toReview.ExternalId, idProfile);
                }

                // Runs whether or not a stored copy existed, so a new report is simply inserted
                // and an existing one is reinserted after the teardown above.
                if (!toReview.IsRemoved)
                {
                    areThereChanges = true;
                    InsertReportsToReview(toReview, idProfile);
                    if (!usersToReview.Contains(toReview.UserId))
                    {
                        // Downloads are keyed by the report's UserId rather than the active
                        // profile id. Each helper leaves existing data untouched when the service
                        // returns nothing.
                        await GetCategoriesToReview(toReview.UserId);
                        await GetPaymentTypesToReview(toReview.UserId);
                        await GetProjectsToReview(toReview.UserId);
                        await GetDynamicFildsToReview(toReview.UserId);
                        await GetDynamicFieldsItemsToReview(toReview.UserId);
                        await GetPerDiemPoliciesToReview(toReview.UserId);
                        usersToReview.Add(toReview.UserId);
                    }
                }
            }
            return areThereChanges;
        }

        /// <summary>
        /// Dispatches to the older or the newer fetch; any other mode value does nothing.
        /// Exceptions from a fetch reach the caller after its completion events have been raised.
        /// </summary>
        public async Task CheckReportsToReview(ReportsToReviewModeEnum mode, bool onDemand)
        {
            switch (mode)
            {
                case ReportsToReviewModeEnum.OlderUpdatedAt:
                    await CheckOlderReportsToReview(onDemand);
                    break;
                case ReportsToReviewModeEnum.NewerUpdatedAt:
                    await CheckNewerReportsToReview(onDemand);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// True while either fetch direction is in progress.
        /// </summary>
        public bool GettingReportsToReview()
        {
            return _gettingNewerReportsToReview || _gettingOlderReportsToReview;
        }

        /// <summary>
        /// Looks up a report by its server-side ExternalId within the active profile; returns null
        /// when none matches.
        /// </summary>
        public ReportToReview GetReportToReviewByExternalId(int externalId)
        {
            var profileId = _profileManager.GetActiveUserId();
            return _reportToReviewRepository.FirstOrDefault(i => i.IdProfile == profileId && i.ExternalId == externalId);
        }

        /// <summary>
        /// Deletes every stored report for the active profile id.
        /// </summary>
        public void DeleteReportsToReviewByUserId()
        {
            var profileId = _profileManager.GetActiveUserId();
            _reportToReviewRepository.DeleteByUserId(profileId);
        }

        /// <summary>
        /// Sets ShowClock on the active profile's report with the given ExternalId and persists it
        /// inside the no-synchronization scope. An unknown id raises ArgumentException.
        /// </summary>
        public BaseReport ShowClockReport(int reportIdentifier)
        {
            int userId = _profileManager.GetActiveUserId();
            ReportToReview report = _reportToReviewRepository
                .FirstOrDefault(i => i.ExternalId == reportIdentifier && i.IdProfile == userId);

            if (report != null)
            {
                report.ShowClock = true;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    // The row returned by Update, not the one loaded above, is what the caller
                    // receives.
                    report = _reportToReviewRepository.Update(report);
                }
                return report;
            }
            else if (report == null)
            {
                throw new ArgumentException("Can not get the report whith ReportIdentify: " + reportIdentifier);
            }

            return null;
        }

        /// <summary>
        /// Deletes each item from the repository that matches its runtime type; items that are
        /// neither Expense nor Mileage are skipped.
        /// </summary>
        public void RemoveExpenses(IEnumerable<SummarizedExpense> expenses)
        {
            foreach (var expense in expenses)
            {
                if (expense is Expense)
                {
                    _expenseRepository.Delete((Expense)expense);
                }
                if (expense is Mileage)
                {
                    _mileageExpenseRepository.Delete((Mileage)expense);
                }
            }
        }

        /// <summary>
        /// Lets other components raise RefreshReportToReview; the event's empty default handler
        /// means no subscriber is required.
        /// </summary>
        public void NotifyRefreshReportToReview()
        {
            RefreshReportToReview();
        }

        /// <summary>
        /// A second call while one is running returns at once without raising events. The request
        /// carries the newest stored UpdatedAt plus every stored id with its timestamp. Only the
        /// change flag of the result is reported; the count is ignored.
        /// </summary>
        private async Task CheckNewerReportsToReview(bool onDemand)
        {
            if (!_gettingNewerReportsToReview)
            {
                _gettingNewerReportsToReview = true;
                var reportsToReviewInApp = GetObjectToSendApi(ReportsToReviewModeEnum.NewerUpdatedAt, onDemand);

                // Stays false if the call throws, so in this direction the exception path reports
                // false rather than null.
                bool? areThereChanges = false;
                try
                {
                    var getReportsToReviewResponse = await GetReportsToReviewAndSaveToDatabase(reportsToReviewInApp);
                    areThereChanges = getReportsToReviewResponse.Item1;
                    _gettingNewerReportsToReview = false;
                    EndGettingReportsToReview(areThereChanges);
                    EndGettingNewerReportsToReview(areThereChanges);
                }
                catch
                {
                    _gettingNewerReportsToReview = false;
                    EndGettingReportsToReview(areThereChanges);
                    EndGettingNewerReportsToReview(areThereChanges);
                    throw;
                }
            }
        }

        /// <summary>
        /// Fetches reports older than the oldest stored one, guarded by its own flag in the same
        /// way as the newer fetch.
        /// </summary>
        private async Task CheckOlderReportsToReview(bool onDemand)
        {
            if (!_gettingOlderReportsToReview)
            {
                _gettingOlderReportsToReview = true;
                var reportsToReviewInApp = GetObjectToSendApi(ReportsToReviewModeEnum.OlderUpdatedAt, onDemand);

                Tuple<bool?, int?> getReportsToReviewResponse = new Tuple<bool?, int?>(false, 0);
                try
                {
                    // A zero quota skips the service call and keeps the default (false, 0). This
                    // happens, for instance, on an automatic fetch when the store already holds
                    // the tracker maximum.
                    if (reportsToReviewInApp.ToTake != 0)
                    {
                        getReportsToReviewResponse = await GetReportsToReviewAndSaveToDatabase(reportsToReviewInApp);
                    }
                    _gettingOlderReportsToReview = false;
                    EndGettingReportsToReview(getReportsToReviewResponse.Item1);
                    // The second argument is null when the service failed; otherwise it says
                    // whether more older reports may remain. It is true for automatic fetches, and
                    // for on-demand ones only when at least one report came back. Example: an
                    // on-demand fetch that gets 0 reports yields false, and one that gets 5 yields
                    // true.
                    EndGettingOlderReportsToReview(getReportsToReviewResponse.Item1,
                        getReportsToReviewResponse.Item2 is null ? (bool?)null : !onDemand
                        || getReportsToReviewResponse.Item2 > 0);
                }
                catch
                {
                    _gettingOlderReportsToReview = false;
                    // Unlike the success path, an exception reports null for both arguments before
                    // it is rethrown.
                    EndGettingReportsToReview(null);
                    EndGettingOlderReportsToReview(null, null);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns (changes, count). The result is (null, null) when the service reports failure
        /// and (false, 0) when it succeeds with no reports. Otherwise it is the SaveReportsToReview
        /// result with the number of reports received.
        /// </summary>
        private async Task<Tuple<bool?, int?>> GetReportsToReviewAndSaveToDatabase(ReportsToReviewInApp reportsToReviewInApp)
        {
            IEnumerable<ReportToReview> newReportsToReview = new List<ReportToReview>();

            var result = await _reportService.GetReportsToReview<IList<ReportToReview>>(reportsToReviewInApp);
            if (result.Succeeded)
            {
                newReportsToReview = result.Data.ToList();
            }
            else
            {
                return new Tuple<bool?, int?>(null, null);
            }

            if (newReportsToReview != null && newReportsToReview.Any())
            {
                return new Tuple<bool?, int?>(await SaveReportsToReview(newReportsToReview), newReportsToReview.Count());
            }
            return new Tuple<bool?, int?>(false, 0);
        }

        /// <summary>
        /// Builds the request from every stored report of the active profile, including removed and
        /// reviewed ones, since only IdProfile is filtered. The anchor date is the oldest UpdatedAt
        /// in older mode, the newest in newer mode, or DateTime.MinValue when nothing is stored.
        /// The quota defaults to the on-demand size. Automatic fetches instead ask for the room
        /// left under the tracker maximum, and an empty store asks for the full maximum.
        /// </summary>
        private ReportsToReviewInApp GetObjectToSendApi(ReportsToReviewModeEnum mode, bool onDemand)
        {
            var profileId = _profileManager.GetActiveUserId();
            var tryYourChange = Constants.ReportsToReviewOnDemand;
            var reports = _reportToReviewRepository.Select(x => x.IdProfile == profileId).ToList();
            DateTime tryWithDate = DateTime.MinValue;
            if (mode == ReportsToReviewModeEnum.OlderUpdatedAt)
            {
                if (reports.Any())
                {
                    tryWithDate = reports.Min(x => x.UpdatedAt);
                    if (!onDemand)
                    {
                        // Math.Max keeps the quota from going negative. Example: with a maximum of
                        // 50 and 20 stored reports the quota is 30; with 60 stored it is 0, which
                        // the older fetch treats as nothing to do.
                        tryYourChange = Math.Max(0, Constants.MaxReportsToReviewTracker - reports.Count());
                    }
                }
                else
                {
                    tryYourChange = Constants.MaxReportsToReviewTracker;
                }
            }
            else
            {
                if (reports.Any())
                {
                    tryWithDate = reports.Max(x => x.UpdatedAt);
                    if (!onDemand)
                    {
                        tryYourChange = Math.Max(0, Constants.MaxReportsToReviewTracker - reports.Count());
                    }
                }
                else
                {
                    tryYourChange = Constants.MaxReportsToReviewTracker;
                }
            }
            // Only newer mode sends the per-id timestamps. ToDictionary needs each stored
            // ExternalId to be unique within the profile, and the delete-before-insert in
            // SaveReportsToReview keeps it so.
            return new ReportsToReviewInApp()
            {
                UpdatedAt = tryWithDate,
                LanguageCode = _profileManager.GetCultureInfo().Name,
                ToTake = tryYourChange,
                Mode = mode,
                UpdateAtsByIds = mode == ReportsToReviewModeEnum.NewerUpdatedAt
                ? reports.ToDictionary(t => t.ExternalId, t => t.UpdatedAt)
                : new Dictionary<int, DateTime>()
            };
        }

        /// <summary>
        /// Matches on ExternalId within the given profile; true when at least one row exists.
        /// </summary>
        private bool ExistsReportToReview(ReportToReview toReview, int userId)
        {
            return _reportToReviewRepository.Count(r => (r.ExternalId == toReview.ExternalId) && r.IdProfile == userId) > 0;
        }

        /// <summary>
        /// Stamps the report with the given profile id and adds it, then saves its children.
        /// Expenses and mileage are tied to the report's ExternalId, alerts to the new row's
        /// RepositoryId, and dynamic field values to ReportIdentifier. The IsRemoved check repeats
        /// the caller's, so a removed report is never inserted here.
        /// </summary>
        private void InsertReportsToReview(ReportToReview toReview, int userId)
        {
            if (!toReview.IsRemoved)
            {
                toReview.IdProfile = userId;
                var addedReportToReview = _reportToReviewRepository.Add(toReview);
                // Expense and MileageExpense are read without a null check, so the service must
                // supply both collections, empty when there are none.
                if (toReview.Expense.Any())
                {
                    SaveExpensesInReport(toReview.Expense, toReview.ExternalId);
                }
                if (toReview.MileageExpense.Any())
                {
                    SaveMileageExpensesInReport(toReview.MileageExpense, toReview.ExternalId);
                }
                // Alerts need the stored row's RepositoryId, so they are skipped when Add returns
                // null.
                if (toReview.HasAlerts && addedReportToReview != null)
                {
                    SaveReportAlerts(addedReportToReview.RepositoryId, toReview.Alerts);
                }
                // Liquidations are saved only inside this branch, so they are stored only for a
                // report that also has advances.
                if (toReview.Advances != null && toReview.Advances.Any())
                {
                    _advanceManager.SaveAdvancesToReview(toReview.Advances, toReview.IdProfile, toReview.ExternalId);
                    _advanceManager.SaveAdvanceForeignExchangesToReview(toReview.Advances, toReview.IdProfile);
                    _advanceManager.SaveReportLiquidations(toReview.ReportLiquidations, toReview.ExternalId, toReview.IdProfile);
                }
                if (toReview.DynamicFieldValues != null && toReview.DynamicFieldValues.Any())
                {
                    _dynamicFieldValueManager.SaveReportDynamicFieldValues(toReview.DynamicFieldValues, toReview.ReportIdentifier);
                }
            }
        }

        /// <summary>
        /// Replaces the alerts of one report. Existing alerts for that RepositoryId are deleted
        /// (passing false, where the expense variant passes true), then each text becomes its own
        /// Alert row inside its own no-synchronization scope. An empty list just clears them.
        /// </summary>
        private void SaveReportAlerts(int reportRepositoryId, IEnumerable<string> alerts)
        {
            _alertRepository.DeleteByEntityId(reportRepositoryId, false);
            foreach (var alert in alerts)
            {
                var alertToAdd = new Alert
                {
                    ReportId = reportRepositoryId,
                    Description = alert
                };

                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _alertRepository.Add(alertToAdd);
                }
            }
        }

        /// <summary>
        /// Replaces an expense's alerts keyed by its local Id. With null or empty Alerts nothing is
        /// deleted, so earlier rows remain. Callers wrap this in a no-synchronization scope, so the
        /// adds here are not wrapped again.
        /// </summary>
        private void SaveExpenseAlerts(SummarizedExpense expense)
        {
            if (expense.Alerts != null && expense.Alerts.Any())
            {
                _alertRepository.DeleteByEntityId(expense.Id, true);
                foreach (var alert in expense.Alerts)
                {
                    var alertToAdd = new Alert
                    {
                        ExpenseId = expense.Id,
                        Description = alert
                    };
                    _alertRepository.Add(alertToAdd);
                }
            }
        }

        /// <summary>
        /// Replaces the stored categories for the given UserId under the active profile with the
        /// service's list; a null or empty answer leaves the old ones in place. Each row is stamped
        /// with that UserId before being added.
        /// </summary>
        private async Task GetCategoriesToReview(int userId)
        {
            var categoriestoReview = await _mastersService.GetCategoriesToReview<IEnumerable<Category>>(userId, _profileManager.GetCultureInfoCode()); //Se actualiza la lista de categorías.
            if (categoriestoReview != null && categoriestoReview.Any())
            {
                _categoryRepository.DeleteByUserId(userId, _profileManager.GetActiveUserId());
                foreach (var cat in categoriestoReview)
                {
                    cat.UserId = userId;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _categoryRepository.Add(cat);
                    }
                }
            }
        }

        /// <summary>
        /// Same replace pattern as categories. It then passes the received policies, mapped to
        /// their data entity type, to UpdatePerDiemPoliciesDependencies for the same UserId.
        /// </summary>
        private async Task GetPerDiemPoliciesToReview(int userId)
        {
            var perDiemPoliciesToReview = await _mastersService.GetPerDiemPolicyToReview<IEnumerable<PerDiemPolicy>>(userId, _profileManager.GetCultureInfoCode()); //Se actualiza la lista de per diem policies.
            if (perDiemPoliciesToReview != null && perDiemPoliciesToReview.Any())
            {
                _perDiemPolicyRepository.DeleteByUserId(userId, _profileManager.GetActiveUserId());
                foreach (var perDiemPolicy in perDiemPoliciesToReview)
                {
                    perDiemPolicy.UserId = userId;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _perDiemPolicyRepository.Add(perDiemPolicy);
                    }
                }

                _perDiemManager.UpdatePerDiemPoliciesDependencies(_mapper.Map<IEnumerable<PerDiemPolicy>, IEnumerable<Data.Entities.PerDiemPolicy>>(perDiemPoliciesToReview), userId);
            }
        }

        /// <summary>
        /// Same replace pattern for payment types, each stamped with the given UserId.
        /// </summary>
        private async Task GetPaymentTypesToReview(int userId)
        {
            var paymentTypeToReview = await _mastersService.GetPaymentTypesToReview<IEnumerable<PaymentType>>(userId, _profileManager.GetCultureInfoCode()); //Se actualiza la lista de tipos de pago.
            if (paymentTypeToReview != null && paymentTypeToReview.Any())
            {
                _paymentTypeRepository.DeleteByUserId(userId, _profileManager.GetActiveUserId());
                foreach (var pt in paymentTypeToReview)
                {
                    pt.UserId = userId;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _paymentTypeRepository.Add(pt);
                    }
                }
            }
        }

        /// <summary>
        /// Same replace pattern for projects; unlike the other downloads, this request sends no
        /// culture code.
        /// </summary>
        private async Task GetProjectsToReview(int userId)
        {
            var projectToReview = await _mastersService.GetProjectToReview<IEnumerable<Project>>(userId); //Se actualiza la lista de proyectos.
            if (projectToReview != null && projectToReview.Any())
            {
                _projectRepository.DeleteByUserId(userId, _profileManager.GetActiveUserId());
                foreach (var project in projectToReview)
                {
                    project.UserId = userId;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _projectRepository.Add(project);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces dynamic field definitions for the UserId. Each received field gets that UserId
        /// and the active profile's IdProfile. Fields whose EntityType is Expense are stored as
        /// expense fields; every other type is mapped to ReportDynamicField and stored as a report
        /// field.
        /// </summary>
        private async Task GetDynamicFildsToReview(int userId)
        {
            var dynamicFieldsToReview = await _dynamicFieldService.GetDynamicFieldsToReview<ExpenseDynamicField>(userId, _profileManager.GetCultureInfoCode());
            var profile = _profileManager.GetActiveProfile();
            if (dynamicFieldsToReview != null && dynamicFieldsToReview.Any())
            {
                _dynamicFieldManager.DeleteDynamicField(userId);
                foreach (var dynField in dynamicFieldsToReview)
                {
                    dynField.UserId = userId;
                    dynField.IdProfile = profile.IdProfile;
                    if (dynField.EntityType == DynamicFieldEntityTypeEnum.Expense)
                    {
                        _dynamicFieldManager.AddExpenseDynamicField(dynField, profile.IdProfile);
                    }
                    else
                    {
                        _dynamicFieldManager.AddReportDynamicField(_mapper.Map<ExpenseDynamicField, ReportDynamicField>(dynField), profile.IdProfile);
                    }

                }
            }
        }

        /// <summary>
        /// Replaces dynamic field items for the UserId in the same way, stamping UserId and the
        /// active profile's IdProfile on each before adding it.
        /// </summary>
        private async Task GetDynamicFieldsItemsToReview(int userId)
        {
            var dynamicFieldsItemsToReview = await _dynamicFieldService.GetDynamicFieldItemsToReview<DynamicFieldItem>(userId, _profileManager.GetCultureInfoCode());
            var profile = _profileManager.GetActiveProfile();
            if (dynamicFieldsItemsToReview != null && dynamicFieldsItemsToReview.Any())
            {
                _dynamicFieldItemManager.DeleteDynamicFieldItem(userId);
                foreach (var dynFieldItem in dynamicFieldsItemsToReview)
                {
                    dynFieldItem.UserId = userId;
                    dynFieldItem.IdProfile = profile.IdProfile;
                    _dynamicFieldItemManager.AddDynamicFieldItem(dynFieldItem);
                }
            }
        }

        /// <summary>
        /// Stores each expense as a to-review copy tied to reportId. The ExternalId gets a
        /// "-ToReview" suffix, so "123" becomes "123-ToReview"; IsToReview is set and
        /// ImageURLGeneration takes the current UTC time. Child data is then saved from the row
        /// that Add returns, each step in its own no-synchronization scope.
        /// </summary>
        private void SaveExpensesInReport(IEnumerable<Expense> lstExpenses, int reportId)
        {
            foreach (var expense in lstExpenses)
            {
                expense.ReportId = reportId;
                if (expense != null)
                {
                    expense.IsToReview = true;
                    expense.ImageURLGeneration = _timeHandler.GetUTCDate();
                    expense.ExternalId += "-ToReview";
                    Expense newExpense;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        newExpense = _expenseRepository.Add(expense);
                    }
                    if (newExpense.HasAlerts)
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            SaveExpenseAlerts(newExpense);
                        }
                    }

                    if (newExpense.AttachedImages != null && newExpense.AttachedImages.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _attachmentManager.SaveAttachedImages(newExpense);
                        }
                    }

                    if (newExpense.DynamicFieldValues != null && newExpense.DynamicFieldValues.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseManager.SaveDynamicFieldValues(newExpense);
                        }
                    }

                    if (newExpense.CustomVATRateAmounts != null && newExpense.CustomVATRateAmounts.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseManager.SaveCustomVATRateAmounts(newExpense);
                        }
                    }

                    // ConciliatedWithBankMovementsExternalIds is read without a null check, so it
                    // must be at least an empty collection.
                    if (newExpense.ConciliatedWithBankMovementsExternalIds.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _expenseManager.SaveExpenseBankMovements(newExpense);
                        }
                    }

                    // Runs for every expense, with no condition, after the other child data has
                    // been saved.
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _expenseManager.SavePerDiemExpense(newExpense);
                    }
                }
            }
        }

        /// <summary>
        /// Mileage follows the same pattern as expenses, with the "-ToReview" suffix and the
        /// IsToReview flag. It has no UTC image stamp, VAT amounts, bank movements or per diem;
        /// itineraries are saved instead.
        /// </summary>
        private void SaveMileageExpensesInReport(IEnumerable<Mileage> lstMileageExpenses, int reportId)
        {
            foreach (var mileageExpense in lstMileageExpenses)
            {
                mileageExpense.ReportId = reportId;
                if (mileageExpense != null)
                {
                    mileageExpense.IsToReview = true;
                    mileageExpense.ExternalId += "-ToReview";
                    Mileage newMileageExpense;
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        newMileageExpense = _mileageExpenseRepository.Add(mileageExpense);
                    }
                    // SaveExpenseAlerts accepts any SummarizedExpense, so mileage alerts go
                    // through the same Id-keyed path.
                    if (newMileageExpense.HasAlerts)
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            SaveExpenseAlerts(newMileageExpense);
                        }
                    }

                    if (newMileageExpense.AttachedImages != null && newMileageExpense.AttachedImages.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _attachmentManager.SaveAttachedImages(newMileageExpense);
                        }
                    }

                    if (newMileageExpense.DynamicFieldValues != null && newMileageExpense.DynamicFieldValues.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _mileageManager.SaveDynamicFieldValues(newMileageExpense);
                        }
                    }

                    if (newMileageExpense.MileageItinerary != null && newMileageExpense.MileageItinerary.Any())
                    {
                        using (_synchronizer.CreateNoSynchronizationContext())
                        {
                            _mileageManager.SaveMileageItineraries(newMileageExpense);
                        }
                    }
                }
            }
        }
    }
}
