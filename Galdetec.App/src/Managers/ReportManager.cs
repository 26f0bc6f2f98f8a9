/*
 * Keeps the local report store in step with expenses, mileages and approved reports fetched from
 * the report service. Local reports are listed, looked up and created through the report
 * repository, and expenses and mileages are attached, detached or re-stated by writing their
 * ReportId and State. Approved reports are pulled by CheckApprovedReports or
 * CheckIndividualApprovedReport. Each one is compared with the stored copy, and when it differs
 * the old report and its children are deleted and the new tree is inserted. Most writes run inside
 * a disposable scope from _synchronizer.CreateNoSynchronizationContext() that is disposed right
 * after the write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms.Internals;

namespace Galdetec.App.Managers
{
    public class ReportManager : IReportManager
    {
        /// <summary>
        /// Raised when a CheckApprovedReports run ends: the first argument tells whether any report
        /// was inserted or replaced, the second whether the service returned any report, and both
        /// are null when the run failed. The empty delegate lets it be invoked with no subscribers
        /// without a null check.
        /// </summary>
        public event Action<bool?, bool?> EndGettingApprovedReports = delegate { };
        private readonly IReportRepository _reportRepository;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly IAlertRepository _alertRepository;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IReportDynamicFieldRepository _reportDynamicFieldRepository;
        private readonly ICustomVATRateAmountRepository _customVATRateAmountRepository;
        private readonly IReportService _reportService;
        private readonly ISynchronizer _synchronizer;
        private readonly IProfileManager _profileManager;
        private readonly IAttachmentManager _attachmentManager;
        private readonly ITimeHandler _timeHandler;
        private readonly IAdvanceManager _advanceManager;
        private readonly IPerDiemExpenseRepository _perDiemExpenseRepository;
        private readonly IPerDiemItemRepository _perDiemItemRepository;
        private readonly IWorkflowManager _workflowManager;
        private readonly IMapper _mapper;
        private readonly IMileageManager _mileageManager;
        /// <summary>
        /// Set while CheckApprovedReports is running so that a second call made meanwhile returns
        /// at once without fetching; GettingApprovedReports exposes it.
        /// </summary>
        private bool _gettingApprovedReports;

        /// <summary>
        /// Only stores the injected dependencies; no work is done until a method is called.
        /// </summary>
        public ReportManager(IProfileManager profileManager, IExpenseRepository expenseRepository,
                             IMileageExpenseRepository mileageExpenseRepository, IAlertRepository alertRepository,
                             IDynamicFieldValueRepository dynamicFieldValueRepository, ITimeHandler timeHandler,
                             IReportDynamicFieldRepository reportDynamicFieldRepository, IReportRepository reportRepository,
                             IReportService reportService, ISynchronizer synchronizer, IAttachmentManager attachmentManager,
                             ICustomVATRateAmountRepository customVATRateAmountRepository,
                             IAdvanceManager advanceManager, IPerDiemExpenseRepository perDiemExpenseRepository,
                             IPerDiemItemRepository perDiemItemRepository, IWorkflowManager workflowManager,
                             IMapper mapper, IMileageManager mileageManager)
        {
            _reportRepository = reportRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _alertRepository = alertRepository;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _reportDynamicFieldRepository = reportDynamicFieldRepository;
            _customVATRateAmountRepository = customVATRateAmountRepository;
            _reportService = reportService;
            _synchronizer = synchronizer;
            _profileManager = profileManager;
            _attachmentManager = attachmentManager;
            _timeHandler = timeHandler;
            _advanceManager = advanceManager;
            _perDiemExpenseRepository = perDiemExpenseRepository;
            _perDiemItemRepository = perDiemItemRepository;
            _workflowManager = workflowManager;
            _mapper = mapper;
            _mileageManager = mileageManager;
        }

        /// <summary>
        /// Links every expense and mileage to the given report by overwriting its ReportId and
        /// updating it, one row per scope; the State is left as it is.
        /// </summary>
        public void SaveExpensesToReport(IEnumerable<Expense> expenses, IEnumerable<Mileage> mileages, int externalReportId)
        {
            foreach (var expense in expenses)
            {
                expense.ReportId = externalReportId;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _expenseRepository.Update(expense);
                }
            }

            foreach (var mileage in mileages)
            {
                mileage.ReportId = externalReportId;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _mileageExpenseRepository.Update(mileage);
                }
            }
        }

        /// <summary>
        /// The filters compare the exact runtime type, so an item whose type derives from Expense
        /// or Mileage is not matched by either loop and keeps its ReportId.
        /// </summary>
        public void RemoveExpensesFromReport(IEnumerable<SummarizedExpense> expenses)
        {
            foreach (Expense expense in expenses.Where(x => x.GetType() == typeof(Expense)))
            {
                // A null ReportId detaches the item from any report.
                expense.ReportId = null;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _expenseRepository.Update(expense);
                }
            }

            foreach (Mileage mileageExpense in expenses.Where(x => x.GetType() == typeof(Mileage)))
            {
                mileageExpense.ReportId = null;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _mileageExpenseRepository.Update(mileageExpense);
                }
            }
        }

        /// <summary>
        /// Lists the profile's non-removed reports other than approved ones. Sorting descending on
        /// the boolean puts NotSubmitted, Returned and Rejected reports first, because true orders
        /// after false ascending. Within each group reports follow the enum order of State, then
        /// the most recently updated, then the highest RepositoryId.
        /// </summary>
        public IEnumerable<Report> GetReports(int profileId)
        {
            return _reportRepository
                .Select(x => !x.IsRemoved &&
                             x.IdProfile == profileId &&
                             x.State != ReportStateEnum.Approved)
                .OrderByDescending(x => x.State == ReportStateEnum.NotSubmitted || x.State == ReportStateEnum.Returned || x.State == ReportStateEnum.Rejected)
                .ThenBy(x => x.State)
                .ThenByDescending(y => y.UpdatedAt)
                .ThenByDescending(x => x.RepositoryId)
                .ToList() ?? new List<Report>();
        }

        /// <summary>
        /// Passes the predicate straight to the repository, with no profile or IsRemoved filter
        /// added.
        /// </summary>
        public IEnumerable<Report> GetReports(Func<Data.Entities.Report, bool> specification)
        {
            return _reportRepository.Select(specification);
        }

        /// <summary>
        /// Finds the report whose Seed matches, such as the seed CreateFastReport assigns; returns
        /// null when none matches.
        /// </summary>
        public Report GetReport(string seed)
        {
            return _reportRepository
                .FirstOrDefault(e => e.Seed == seed);
        }

        public Report GetReport(int identifierId)
        {
            // GetActiveUserId is called inside the predicate, so it runs on each row tested, not
            // once before the query.
            return _reportRepository
                .FirstOrDefault(i => i.IdProfile == _profileManager.GetActiveUserId() && i.ReportIdentifier == identifierId);
        }

        /// <summary>
        /// Approved, non-removed reports of the profile, newest Date first, with ties broken by
        /// latest UpdatedAt.
        /// </summary>
        public IEnumerable<Report> GetApprovedReports(int profileId)
        {
            return _reportRepository.Select(i => !i.IsRemoved && i.IdProfile == profileId && i.State == ReportStateEnum.Approved)
                                    .OrderByDescending(i => i.Date)
                                    .ThenByDescending(i => i.UpdatedAt)
                                    .ToList() ?? new List<Report>();
        }

        /// <summary>
        /// Replaces each report's DynamicFieldValues with the stored values whose ExternalId equals
        /// the report's ReportIdentifier in string form; a report with none gets an empty list.
        /// </summary>
        public void LoadDynamicFieldValues(IEnumerable<Data.Entities.Report> reports)
        {
            foreach (var report in reports)
            {
                report.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == report.ReportIdentifier.ToString())
                                                                        .Select(v => _mapper.Map<Data.Entities.DynamicFieldValue>(v))
                                                                        .Select(v =>
                                                                        {
                                                                            // Each mapped value takes its Type from the report
                                                                            // dynamic field with the same Id; when no such field
                                                                            // exists the Type is left as the mapper set it.
                                                                            Func<Data.Entities.ReportDynamicField, bool> specification =
                                                                                f => f.Id == v.DynamicFieldId;

                                                                            var field = _reportDynamicFieldRepository.FirstOrDefault(specification);
                                                                            if (field != null)
                                                                            {
                                                                                v.Type = field.Type;
                                                                            }

                                                                            return v;
                                                                        })
                                                                        .ToList();
            }
        }

        /// <summary>
        /// Collects the ExternalIds of expenses, then of mileages, whose ReportId equals the
        /// report's ReportIdentifier, in that order.
        /// </summary>
        public void LoadExpensesToAdd(IEnumerable<Data.Entities.Report> reports)
        {
            foreach (var report in reports)
            {
                var expensesExternalIds = _expenseRepository.Select(i => (i).ReportId == report.ReportIdentifier)
                                                            .Select(i => (i).ExternalId)
                                                            .ToList();

                var milagesExternalIds = _mileageExpenseRepository.Select(i => (i).ReportId == report.ReportIdentifier)
                                                                  .Select(i => (i).ExternalId)
                                                                  .ToList();
                var expensesToAdd = expensesExternalIds.Concat(milagesExternalIds).ToList();
                // ExpensesToAdd is assigned only when at least one id was found, so a report with
                // none keeps whatever value it already had.
                if (expensesToAdd != null && expensesToAdd.Any())
                {
                    report.ExpensesToAdd = expensesToAdd;
                }
            }
        }

        /// <summary>
        /// Returns the report with the given identifier for the active user, turning its clock on
        /// first when needed; throws ArgumentException when no report matches.
        /// </summary>
        public DTO.BaseReport ShowClockReport(int reportIdentifier)
        {
            var reportToUpdate = GetReport(reportIdentifier);
            if (reportToUpdate != null)
            {
                // The clock is switched on only for a report that already has an ExternalId. A
                // report with ShowClock false and ExternalId 0 is returned unchanged and not
                // written.
                if (reportToUpdate.ShowClock == false && reportToUpdate.ExternalId != 0)
                {
                    //Start clock
                    reportToUpdate.ShowClock = true;

                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        // The repository's returned entity replaces the local one, so the caller
                        // gets the stored version.
                        reportToUpdate = _reportRepository.Update(reportToUpdate);
                    }
                }

                return reportToUpdate;
            }

            if (reportToUpdate == null)
            {
                throw new ArgumentException("Can not get the report whith ReportIdentify: " + reportIdentifier);
            }

            return null;
        }

        /// <summary>
        /// Fetches one page of approved reports for the active user and merges each into the local
        /// store. Runs only when no other run is in progress.
        /// </summary>
        public async Task CheckApprovedReports(int pageNum = 1)
        {
            if (!_gettingApprovedReports)
            {
                _gettingApprovedReports = true;
                int profileId = _profileManager.GetActiveUserId();
                try
                {
                    // DateTime.MinValue is passed as the date argument together with the page
                    // number and the profile's culture name from GetCultureInfoCode.
                    IList<Report> newApprovedReports =
                        await _reportService.GetApprovedReports<IList<Report>>(DateTime.MinValue, pageNum, GetCultureInfoCode());
                    bool newRepositories = false;
                    foreach (var newApprovedReport in newApprovedReports)
                    {
                        // The OR keeps the result true once any report has been inserted or
                        // replaced. For example, results false, true, false give true.
                        newRepositories |= UpdateRepositoriesWithApprovedReportInfo(profileId, newApprovedReport);
                    }
                    // The flag is cleared before the event is raised, so handlers already see
                    // GettingApprovedReports as false and can start a new run.
                    _gettingApprovedReports = false;
                    EndGettingApprovedReports(newRepositories, newApprovedReports.Any());
                }
                catch
                {
                    // On any failure the flag is cleared and the event is raised with nulls, then
                    // the exception is rethrown to the caller.
                    _gettingApprovedReports = false;
                    EndGettingApprovedReports(null, null);
                    throw;
                }
            }
        }

        /// <summary>
        /// Merges one approved report fetched by its external id; a null response leaves the store
        /// untouched. This path neither checks nor sets the in-progress flag and raises no event.
        /// </summary>
        public async Task CheckIndividualApprovedReport(int externalId)
        {
            int profileId = _profileManager.GetActiveUserId();
            Report newApprovedReport = await _reportService.GetApprovedReportById<Report>(externalId);
            if (newApprovedReport != null)
            {
                UpdateRepositoriesWithApprovedReportInfo(profileId, newApprovedReport);
            }
        }

        /// <summary>
        /// Creates and stores an empty in-progress report with the clock shown, dated with the
        /// current UTC date.
        /// </summary>
        public Report CreateFastReport()
        {
            var emptyReport = new Report
                                  {
                                      Date = _timeHandler.GetUTCDate(),
                                      State = ReportStateEnum.InProgress,
                                      ShowClock = true,
                                      CreateFastReport = true
                                  };

            // The seed is hashed only after the fields above are set, so they are part of what
            // GetDTOUniqueHash sees. Unlike most writes here, the Add below is not wrapped in a
            // no-synchronization scope.
            emptyReport.Seed = emptyReport.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());

            emptyReport = _reportRepository.Add(emptyReport);

            return emptyReport;
        }

        /// <summary>
        /// Re-evaluates the state of every expense and mileage of the active profile already linked
        /// to the report. Nothing happens unless the profile flag tested first is set.
        /// </summary>
        public void SaveOverlapedReportExpenses(Data.Entities.Report report)
        {
            DTO.Profile profile = _profileManager.GetActiveProfile();
            if (profile.HasReportsGaldetecPeriods)
            {
                var curentExpenses = _expenseRepository
                    .Select(i => i.IdProfile == profile.IdProfile && i.ReportId == report.ReportIdentifier)
                    .Cast<SummarizedExpense>();

                var curentMileageExpenses = _mileageExpenseRepository
                    .Select(i => i.IdProfile == profile.IdProfile && i.ReportId == report.ReportIdentifier)
                    .Cast<SummarizedExpense>();

                IEnumerable<SummarizedExpense> allExpenses = curentExpenses.Concat(curentMileageExpenses);

                UpdateExpenseState(report, allExpenses);
            }
        }

        /// <summary>
        /// Links the active profile's expenses and mileages whose ExternalId is in the list to the
        /// report and sets their states. A null or empty list returns at once, and no profile flag
        /// is checked here.
        /// </summary>
        public void SaveOverlapedReportExpenses(IEnumerable<string> reportExpenses, Data.Entities.Report report)
        {
            if (reportExpenses != null && reportExpenses.Any())
            {
                DTO.Profile profile = _profileManager.GetActiveProfile();
                var curentExpenses = _expenseRepository
                    .Select(x => x.IdProfile == profile.IdProfile && reportExpenses.Contains(x.ExternalId))
                    .Cast<SummarizedExpense>();

                var curentMileageExpenses = _mileageExpenseRepository
                    .Select(x => x.IdProfile == profile.IdProfile && reportExpenses.Contains(x.ExternalId))
                    .Cast<SummarizedExpense>();

                IEnumerable<SummarizedExpense> allExpenses = curentExpenses.Concat(curentMileageExpenses);

                UpdateExpenseState(report, allExpenses);
            }
        }

        /// <summary>
        /// Deletes the report's alerts with the flag false, then each listed expense's alerts with
        /// the flag true. An empty id list removes only the report's alerts.
        /// </summary>
        public void RemoveAlerts(int reportId, IEnumerable<int> expenseId)
        {
            _alertRepository.DeleteByEntityId(reportId, false);
            foreach (int id in expenseId)
            {
                _alertRepository.DeleteByEntityId(id, true);
            }
        }

        public bool GettingApprovedReports()
        {
            return _gettingApprovedReports;
        }

        /// <summary>
        /// Returns null when the profile has no report with that ExternalId.
        /// </summary>
        public Report GetReportByExternalId(int profileId, int externalId)
        {
            return _reportRepository.FirstOrDefault(i => i.IdProfile == profileId && i.ExternalId == externalId);
        }

        /// <summary>
        /// Restricted to the active user's reports whose ExternalId is in the given list; an empty
        /// list yields no reports.
        /// </summary>
        public IEnumerable<Report> GetReportsByExternalId(IEnumerable<int> reportExternalIds)
        {
            int profileId = _profileManager.GetActiveUserId();
            IEnumerable<Report> list =
                _reportRepository.Select(x => x.IdProfile == profileId && reportExternalIds.Contains(x.ExternalId));
            
            return list ?? new List<Report>();
        }

        /// <summary>
        /// The culture name sent with approved-report requests comes from the profile manager.
        /// </summary>
        public string GetCultureInfoCode()
        {
            return _profileManager.GetCultureInfo().Name;
        }

        /// <summary>
        /// Stores the approved report when no local report of the profile has its ExternalId, or
        /// when ReportHasToBeOverwritten finds a difference. The existing copy is deleted first, so
        /// at most one row per ExternalId and profile remains. Returns true only when something was
        /// written.
        /// </summary>
        private bool UpdateRepositoriesWithApprovedReportInfo(int profileId, Report newAprovedReport)
        {
            bool newRepositories = false;
            Report dbReport =
                _reportRepository.FirstOrDefault(x => x.ExternalId == newAprovedReport.ExternalId && x.IdProfile == profileId);
            bool reportExists = dbReport != null;

            if (!reportExists || ReportHasToBeOverwritten(dbReport, newAprovedReport, profileId))
            {
                newRepositories = true;
                if (reportExists)
                {
                    RemoveOldApprovedReportAndOwnData(profileId, newAprovedReport.ExternalId);
                }

                InsertNewApprovedReportAndOwnData(newAprovedReport, profileId);
            }

            return newRepositories;
        }

        /// <summary>
        /// Writes a full approved report tree. The incoming children's old dynamic field values,
        /// custom VAT amounts and per-diem rows are cleared first, keyed by each child's
        /// ExternalId, so re-inserting the same tree does not duplicate them.
        /// </summary>
        private void InsertNewApprovedReportAndOwnData(Report newAprovedReport, int profileId)
        {
            RemoveOldExpenseDataInApprovedReport(newAprovedReport.Expense);
            foreach (var milage in newAprovedReport.MileageExpense)
            {
                _dynamicFieldValueRepository.DeleteByExternalId(milage.ExternalId.ToString());
                _customVATRateAmountRepository.DeleteByExternalId(milage.ExternalId.ToString());
            }

            using (_synchronizer.CreateNoSynchronizationContext())
            {
                // The report row is added before its dynamic field values, expenses and mileages.
                _reportRepository.Add(newAprovedReport);
            }

            foreach (DynamicFieldValue value in newAprovedReport.DynamicFieldValues)
            {
                // Dynamic field values and VAT amounts are keyed by the owning entity's ExternalId
                // as a string, which is the key the DeleteByExternalId calls use.
                value.ExternalId = newAprovedReport.ExternalId.ToString();
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _dynamicFieldValueRepository.Add(value);
                }
            }

            foreach (var expense in newAprovedReport.Expense)
            {
                Expense itemExpenseSavedId;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    itemExpenseSavedId = _expenseRepository.Add(expense);
                }

                // Attachments are saved from the entity Add returned, and only when the expense
                // carries at least one image.
                if (expense.AttachedImages != null && expense.AttachedImages.Any())
                {
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _attachmentManager.SaveAttachedImages(itemExpenseSavedId);
                    }
                }

                foreach (DynamicFieldValue value in expense.DynamicFieldValues)
                {
                    value.ExternalId = expense.ExternalId.ToString();
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _dynamicFieldValueRepository.Add(value);
                    }
                }

                foreach (var amount in expense.CustomVATRateAmounts)
                {
                    amount.ExternalId = expense.ExternalId.ToString();
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _customVATRateAmountRepository.Add(amount);
                    }
                }

                PerDiemExpense perDiem = expense.PerDiem;
                if (perDiem != null)
                {
                    // Both the per-diem header and each of its items are keyed by the expense's
                    // ExternalId, the key DeleteByExpenseExternalId removes by.
                    perDiem.ExpenseExternalId = expense.ExternalId;
                    perDiem.Items.ForEach(i => i.ExpenseExternalId = expense.ExternalId);

                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _perDiemExpenseRepository.Add(perDiem);
                        _perDiemItemRepository.Add(perDiem.Items);
                    }
                }
            }

            foreach (Mileage milage in newAprovedReport.MileageExpense)
            {
                Mileage itemMilageSavedId;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    itemMilageSavedId = _mileageExpenseRepository.Add(milage);
                }

                if (milage.AttachedImages != null && milage.AttachedImages.Any())
                {
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _attachmentManager.SaveAttachedImages(itemMilageSavedId);
                    }
                }

                foreach (var value in milage.DynamicFieldValues)
                {
                    value.ExternalId = milage.ExternalId.ToString();
                    using (_synchronizer.CreateNoSynchronizationContext())
                    {
                        _dynamicFieldValueRepository.Add(value);
                    }
                }

                // Itineraries are saved from the stored mileage returned by Add, for every
                // mileage, with or without images.
                _mileageManager.SaveMileageItineraries(itemMilageSavedId);
            }

            // Liquidations and the workflow are stored last, after all expenses and mileages of
            // the report.
            _advanceManager.SaveReportLiquidations(newAprovedReport.ReportLiquidations, newAprovedReport.ExternalId, profileId);

            _workflowManager.InsertWorkflowFromApprovedReport(newAprovedReport.WorkflowId, newAprovedReport.WorkflowName);
        }

        /// <summary>
        /// Returns true as soon as a difference is found, from cheapest check to costliest. Amount
        /// or State comes first, then the count of non-removed local expenses whose ReportId equals
        /// the report's ExternalId, then the same count for mileages. For example, with equal
        /// amount and state but 3 incoming expenses against 2 stored ones, it returns true.
        /// </summary>
        private bool ReportHasToBeOverwritten(Report reportDB, Report newAprovedReport, int profileId)
        {
            if (reportDB.Ammount != newAprovedReport.Ammount || reportDB.State != newAprovedReport.State)
            {
                return true;
            }

            int numExpenses = _expenseRepository.Count(x => !x.IsRemoved && x.ReportId == newAprovedReport.ExternalId && x.IdProfile == profileId);
            if (newAprovedReport.Expense.Count() != numExpenses)
            {
                return true;
            }

            int numMilageExpenses = _mileageExpenseRepository.Count(x => !x.IsRemoved && x.ReportId == newAprovedReport.ExternalId && x.IdProfile == profileId);
            if (newAprovedReport.MileageExpense.Count() != numMilageExpenses)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes the stored report, its own dynamic field values and the profile's expenses and
        /// mileages linked to it. Each expense's per-diem, VAT and field rows are cleared
        /// separately by RemoveOldExpenseDataInApprovedReport.
        /// </summary>
        private void RemoveOldApprovedReportAndOwnData(int profileId, int reportId)
        {
            _reportRepository.Delete(reportId, profileId);
            _dynamicFieldValueRepository.DeleteByExternalId(reportId.ToString());
            _expenseRepository.DeleteByReportId(reportId, profileId);
            _mileageExpenseRepository.DeleteByReportId(reportId, profileId);
        }

        /// <summary>
        /// Removes, for each incoming expense, every row stored under its ExternalId in the four
        /// child repositories, before the new rows are added.
        /// </summary>
        private void RemoveOldExpenseDataInApprovedReport(IEnumerable<Expense> expenses)
        {
            foreach (var expense in expenses)
            {
                _dynamicFieldValueRepository.DeleteByExternalId(expense.ExternalId.ToString());
                _customVATRateAmountRepository.DeleteByExternalId(expense.ExternalId.ToString());

                _perDiemExpenseRepository.DeleteByExpenseExternalId(expense.ExternalId);
                _perDiemItemRepository.DeleteByExpenseExternalId(expense.ExternalId);
            }
        }

        /// <summary>
        /// Links each item to the report and marks it OnReport when its day lies within StartPeriod
        /// and EndPeriod inclusive, otherwise PendingDelete.
        /// </summary>
        private void UpdateExpenseState(Data.Entities.Report report, IEnumerable<SummarizedExpense> allExpenses)
        {
            foreach (SummarizedExpense i in allExpenses)
            {
                i.ReportId = report.ReportIdentifier;

                // Only the date part is compared, and a missing date counts as DateTime.MinValue.
                // With a period from 1 to 31 March, an expense on 31 March at 23:00 is OnReport
                // and one on 1 April is PendingDelete. With no EndPeriod, any dated expense
                // becomes PendingDelete.
                if (i.Date.GetValueOrDefault().Date > report.EndPeriod.GetValueOrDefault().Date ||
                    i.Date.GetValueOrDefault().Date < report.StartPeriod.GetValueOrDefault().Date)
                {
                    i.State = ExpenseStateEnum.PendingDelete;
                }
                else
                {
                    i.State = ExpenseStateEnum.OnReport;
                }

                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    // The item is routed to the repository of its runtime type; continue skips the
                    // Mileage check once an Expense has been written.
                    if (i is Expense)
                    {
                        _expenseRepository.Update(i as Expense);
                        continue;
                    }

                    if (i is Mileage)
                    {
                        _mileageExpenseRepository.Update(i as Mileage);
                    }
                }
            }
        }
    }
}
