/*
 * Keeps expense reports in step in both directions. On download, UpdateDatabaseEntities first
 * moves adds whose Seed matches a local report into updates. It then saves the reports through the
 * repository and, for each one, its dynamic field values and liquidations. On upload,
 * UpdateServerEntities loads dynamic field values and expenses onto the outgoing reports. It then
 * sends updates, deletes and adds one at a time in that order, recording each report's success in
 * a ServerResults. Server refusals raise MessagingCenter messages using the two PreconditionFailed
 * classes as payloads, and expenses refused by rule raise a toast.
 */
using System.Net;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Core.Constants;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Helpers;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;
using Domain = Galdetec.App.DTO;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Galdetec.Service.Http;

namespace Galdetec.App.Synchronizers
{
    [SynchronizatonStrategyAttribute("TwoWaySyncStrategy", Group = "report,impersonation")]
    public class ReportSynchronizer : BaseEntitySynchronizer<Report>
    {
        private readonly IReportService _service;
        private readonly IReportRepository _reportRepository;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IMileageExpenseRepository _mileageExpenseRepository;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IReportManager _reportManager;
        private readonly IAdvanceManager _advanceManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly IDynamicFieldValueManager _dynamicFieldValueManager;

        public ReportSynchronizer(IReportService service, IReportRepository reportRepository, IExpenseRepository expenseRepository, IMileageExpenseRepository mileageExpenseRepository, IReportManager reportManager,
                                  IDynamicFieldValueRepository dynamicFieldValueRepository, IAdvanceManager advanceManager, IDynamicFieldManager dynamicFieldManager, IDynamicFieldValueManager dynamicFieldValueManager)
        {
            _service = service;
            _reportRepository = reportRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _reportManager = reportManager;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _advanceManager = advanceManager;
            _dynamicFieldManager = dynamicFieldManager;
            _dynamicFieldValueManager = dynamicFieldValueManager;
        }

        public override void UpdateDatabaseEntities(List<Report> adds, List<Report> updates)
        {
            // This must run before the repository save, so that a report still uploading locally
            // is saved against its existing RepositoryId as an update and not as an add.
            FilterUploadingReports(adds, updates);

            // Update all the report entities.
            UpdateDatabaseEntitiesUsingRepository(_reportRepository, ref adds, ref updates);

            // Update all required fields.
            foreach (var entity in adds)
            {
                // The entity is mapped to domain form to reach its child data. Dynamic field
                // values are keyed by ReportIdentifier, and liquidations by ExternalId and
                // IdProfile.
                var apiReport = _mapper.Map<Report, Domain.Report>(entity);

                _dynamicFieldValueManager.SaveReportDynamicFieldValues(apiReport.DynamicFieldValues, apiReport.ReportIdentifier);
                _advanceManager.SaveReportLiquidations(apiReport.ReportLiquidations, apiReport.ExternalId, apiReport.IdProfile);
            }

            // Updates get the same child saving as adds, including the entries moved here by
            // FilterUploadingReports.
            foreach (var entity in updates)
            {
                var apiReport = _mapper.Map<Report, Domain.Report>(entity);

                _dynamicFieldValueManager.SaveReportDynamicFieldValues(apiReport.DynamicFieldValues, apiReport.ReportIdentifier);
                _advanceManager.SaveReportLiquidations(apiReport.ReportLiquidations, apiReport.ExternalId, apiReport.IdProfile);
            }
        }

        public override async Task<IEnumerable<Report>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            // The service result is typed directly as data entities, so no mapping step is needed.
            // isFirstSync and the culture code are passed through unchanged.
            return await _service.GetReports<IEnumerable<Report>>(timestamp, isFirstSync, _reportManager.GetCultureInfoCode());
        }

        public override async Task<ServerResults<Report>> UpdateServerEntities(IEnumerable<Report> adds, IEnumerable<Report> updates, IEnumerable<Report> deletes)
        {
            // Dynamic field values and expenses are loaded onto the report objects before any
            // mapping, so the PUT and POST payloads include them.
            _reportManager.LoadDynamicFieldValues(adds);
            _reportManager.LoadDynamicFieldValues(updates);

            _reportManager.LoadExpensesToAdd(adds);
            _reportManager.LoadExpensesToAdd(updates);

            // Each report is added with its success flag, in the order updates, then deletes, then
            // adds.
            var results = new ServerResults<Report>();

            /** Update process **/
            foreach (var vm in updates)
            {
                var report = vm;
                // Each update is awaited before the next, so reports are sent strictly in
                // sequence.
                var apiResult = await _service.PutReport<Domain.PostReportResponse>(_mapper.Map<Report, Domain.Report>(report));

                // All four conditions must hold for the success path. A response that Succeeded
                // but has CanUpdateInRecoveredReport false falls into the else branch.
                if (apiResult != null && apiResult.Succeeded && apiResult.Data != null && apiResult.Data.CanUpdateInRecoveredReport)
                {
                    // These are ids the server refused by rule. Local expenses and mileages with
                    // matching ExternalId are detached from the report.
                    var expensesNotAddedByRule = apiResult.Data.ExpensesNotAddedByRule.ToList();
                    // Cast throws if a repository item is not a Domain.SummarizedExpense.
                    var repositoryExpenses = _expenseRepository.Select(x => expensesNotAddedByRule.Contains(x.ExternalId)).Cast<Domain.SummarizedExpense>().ToList();
                    var mileages = _mileageExpenseRepository.Select(x => expensesNotAddedByRule.Contains(x.ExternalId)).Cast<Domain.SummarizedExpense>().ToList();
                    var allExpenses = repositoryExpenses.Concat(mileages);
                    _reportManager.RemoveExpensesFromReport(allExpenses);
                    _reportManager.SaveOverlapedReportExpenses(report);

                    //Toast
                    if (expensesNotAddedByRule.Any())
                    {
                        // The literal is formatted with the number of refused ids; for example,
                        // three refused ids put 3 into the message.
                        Toast(string.Format(LiteralsHelper.GetLiteral("ReportPage_ExpensesNoAdded"), expensesNotAddedByRule.Count));
                    }
                }
                else
                {
                    // The message stays empty unless a known ErrorResponse is found, and an empty
                    // message sends nothing.
                    var message = string.Empty;
                    if (apiResult?.Data != null)
                    {
                        if (apiResult.Data.ErrorResponse == ErrorResponse.ReportCecoPeriodMisMatch)
                        {
                            // The report gets the updating variant of the invalid CECO state,
                            // which the forced-success check below looks for.
                            report.State = ReportStateEnum.InvalidCECOPerioduPdating;
                            message = LiteralsHelper.GetLiteral("GaldetecReports_msgErrorCECOSPeriodos");
                        }

                        if (apiResult.Data.ErrorResponse == ErrorResponse.ReportExpensesOutsidePeriod)
                        {
                            // An out-of-period refusal also saves the report's overlapped expenses
                            // before the message goes out.
                            report.State = ReportStateEnum.InvalidPeriodDatesUpdating;
                            message = LiteralsHelper.GetLiteral("ReportPage_ExpensesOutPeriod");

                            _reportManager.SaveOverlapedReportExpenses(report);
                        }
                    }

                    if (!string.IsNullOrEmpty(message))
                    {
                        // Subscribers to "CannotUpdateReport" get the local repository id and the
                        // localized text.
                        MessagingCenter.Send(new PreconditionFailedEditingReport
                        {
                            RespositoryId = report.RepositoryId,
                            PreconditionFailedMessage = message
                        }, "CannotUpdateReport");
                    }
                }

                // Toast not allowed when edit from recovered reports
                if (apiResult?.Data?.CanUpdateInRecoveredReport == false)
                {
                    // This runs only when Data is present and CanUpdateInRecoveredReport is
                    // exactly false; a null result or null Data shows no toast.
                    Toast(LiteralsHelper.GetLiteral("ReportPage_RecoverReport_Edit_CallBack"));
                }

                // This checks report.State, which the branch above may just have set. The error
                // message has already been sent, and a null apiResult still counts as a failure.
                if (apiResult != null && (report.State == ReportStateEnum.InvalidCECOPerioduPdating || report.State == ReportStateEnum.InvalidPeriodDatesUpdating))
                    apiResult.Succeeded = true;//Marcar el report como subido aunque quede en un estado invalido.

                results.AddEntity(report, apiResult != null && apiResult.Succeeded);
            }

            /** Delete process **/
            foreach (var report in deletes)
            {
                // Deletes are keyed by ExternalId, and the service's boolean result is recorded as
                // is.
                var succeded = await _service.DeleteReport(report.ExternalId);
                results.AddEntity(report, succeded);
            }

            /** Add process **/
            foreach (var report in adds)
            {
                // Adds are posted only after all updates and deletes have finished.
                var apiResult = await _service.PostReport<Domain.PostReportResponse>(_mapper.Map<Report, Domain.Report>(report));
                // Success also needs a positive server id. For example, Succeeded with ExternalId
                // 0 counts as a failure.
                var succeded = apiResult != null && apiResult.Succeeded && apiResult.Data != null && apiResult.Data.ExternalId > 0;

                if (succeded)
                {
                    // Remove coming from url
                    if (report.CreateFastReport)
                    {
                        report.CreateFastReport = false;
                    }

                    // Copy to the entity all the needed fields.
                    report.Name = apiResult.Data.ReportName;
                    // The name, amount, Uploaded state and new ExternalId come from the server
                    // response and overwrite the local values.
                    report.AmmountStr = apiResult.Data.AmmountStr;
                    report.ShowClock = false;
                    report.State = ReportStateEnum.Uploaded;
                    report.ExternalId = apiResult.Data.ExternalId;

                    // Update DynamicFieldValues in the report
                    var apiReport = _mapper.Map<Report, Domain.Report>(report);

                    // The entity is mapped again only after its fields have been set, so the
                    // repository row and the dynamic field values below carry the new ExternalId.
                    _reportRepository.Update(apiReport);

                    foreach (var dynamicFieldValue in apiReport.DynamicFieldValues)
                    {
                        // Every field value is linked to the report by its server id as a string;
                        // for example, id 1234 becomes "1234".
                        dynamicFieldValue.ExternalId = report.ExternalId.ToString();
                    }
                    _dynamicFieldValueRepository.Update(apiReport.DynamicFieldValues);

                    var lstExpensesAdded = apiResult.Data.ExpensesAdded.ToList();
                    var lstExpensesNotAdded = apiResult.Data.ExpensesNotAdded.ToList();
                    var lstExpensesNotAddbyRule = apiResult.Data.ExpensesNotAddedByRule.ToList();
                    // Ids in either refusal list count as not added. An id present in both lists
                    // still matches the same local rows.
                    var lstAllExpensesNotAdded = lstExpensesNotAdded.Concat<string>(lstExpensesNotAddbyRule);
                    var expenses = _expenseRepository.Select(x => lstExpensesAdded.Contains(x.ExternalId));
                    var mileages = _mileageExpenseRepository.Select(x => lstExpensesAdded.Contains(x.ExternalId));
                    var allExpensesNotAdded = _expenseRepository.Select(x => lstAllExpensesNotAdded.Contains(x.ExternalId)).Cast<Domain.SummarizedExpense>();
                    var allMilegesNotAdded = _mileageExpenseRepository.Select(x => lstAllExpensesNotAdded.Contains(x.ExternalId)).Cast<Domain.SummarizedExpense>();
                    var allExpenses = allExpensesNotAdded.Concat(allMilegesNotAdded);

                    // Accepted expenses and mileages are attached under the new ExternalId. Both
                    // kinds of refused expenses are detached.
                    _reportManager.SaveExpensesToReport(expenses, mileages, report.ExternalId);
                    _reportManager.RemoveExpensesFromReport(allExpenses);

                    if (apiResult.Data.ErrorResponse == ErrorResponse.ReportExpensesOutsidePeriod)
                    {
                        var lstExpensesNoAddedByDate = lstExpensesNotAddbyRule;
                        // When the report is out of period, only the ids refused by rule are saved
                        // as overlapped.
                        _reportManager.SaveOverlapedReportExpenses(lstExpensesNoAddedByDate, report);
                    }

                    // Toast
                    if (lstExpensesNotAddbyRule.Any())
                    {
                        // The count covers only the ids refused by rule, not ExpensesNotAdded.
                        Toast(string.Format(LiteralsHelper.GetLiteral("ReportPage_ExpensesNoAdded"), lstExpensesNotAddbyRule.Count));
                    }
                }
                else
                {
                    var message = string.Empty;

                    // On Conflict the local report is deleted, and the message below asks for
                    // navigation to manual creation.
                    if (apiResult?.StatusCode == HttpStatusCode.Conflict)
                    {
                        message = LiteralsHelper.GetLiteral("GaldetecReports_CannotCreateReportAutomatically");
                        // Delete the report and open the Report from scratch page.
                        _reportRepository.Delete(_mapper.Map<Report, Domain.Report>(report));
                    }
                    else if (apiResult?.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // On BadRequest the report is kept and only the required-fields message is
                        // sent.
                        message = LiteralsHelper.GetLiteral("GaldetecReports_msgEmptyRequiredFields");
                    }
                    else if (apiResult?.Data != null)
                    {
                        if (apiResult.Data.ErrorResponse == ErrorResponse.ReportCecoPeriodMisMatch)
                        {
                            // The create variant of the invalid CECO state is used, and the
                            // refused ids are saved as overlapped.
                            report.State = ReportStateEnum.InvalidCECOPeriodo;
                            _reportManager.SaveOverlapedReportExpenses(apiResult.Data.ExpensesNotAddedByRule, report);
                            message = LiteralsHelper.GetLiteral("GaldetecReports_msgErrorCECOSPeriodos");
                        }
                    }

                    if (!string.IsNullOrEmpty(message))
                    {
                        // The message is non-empty only on paths where apiResult is non-null, so
                        // StatusCode is read here without a null check.
                        MessagingCenter.Send(new PreconditionFailedCreatingReport
                        {
                            RespositoryId = report.RepositoryId,
                            PreconditionFailedMessage = message,
                            NavigateToManualCreation = (apiResult.StatusCode == HttpStatusCode.Conflict),
                        }, "CannotCreateReport");
                    }
                }

                // Unlike updates, no success is forced for invalid states, so a CECO mismatch on
                // create stays a failure.
                results.AddEntity(report, succeded);
            }

            return results;
        }

        // This methods fetch reports in adds that are in the upload process (have a value in Seed field) and running in the server and updates them.
        private void FilterUploadingReports(List<Report> adds, List<Report> updates)
        {
            // Only adds with a Seed are taken. Copying them into a separate list lets the loop
            // remove entries from adds while it iterates.
            var entitiesToUpdate = (from e in adds where !string.IsNullOrEmpty(e.Seed) select e).ToList();
            foreach (var entity in entitiesToUpdate)
            {
                if (string.IsNullOrEmpty(entity.Seed)) continue;

                // Fetch the report in uploading state.
                var report = _reportManager.GetReport(entity.Seed);
                // With no local report for the Seed, the entity stays an add.
                if (report == null) continue;

                // If the report is in uploading state then store its id into the entity and remove it form its insertion and pass it to the updates.
                entity.RepositoryId = report.RepositoryId;
                // The same list objects are changed in place, so the caller sees the move from
                // adds to updates.
                adds.Remove(entity);
                updates.Add(entity);

                $"The Report Seed:'{entity.Seed}' is updated instead of being added because it was in uploading state!"
                        .Log();
            }
        }
    }

    /// <summary>
    /// Payload sent under "CannotCreateReport"; NavigateToManualCreation is true only for a
    /// Conflict response.
    /// </summary>
    public class PreconditionFailedCreatingReport : PreconditionFailedEditingReport
    {
        public bool NavigateToManualCreation { get; set; }
    }

    /// <summary>
    /// Payload sent under "CannotUpdateReport" and base of the create payload. It pairs a local
    /// report's RepositoryId with a localized message.
    /// </summary>
    public class PreconditionFailedEditingReport
    {
        public int RespositoryId { get; set; }
        public string PreconditionFailedMessage { get; set; }
    }
}
