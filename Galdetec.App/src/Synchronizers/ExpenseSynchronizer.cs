/*
 * Synchronizes expenses in both directions between the local repository and the remote expense
 * service. Incoming server changes are filtered, time-stamped and persisted, and then their child
 * data is saved: dynamic field values, attachments, custom VAT amounts, per diem and bank
 * movements. Outgoing changes first get that child data loaded, then go to the server as updates,
 * then deletes, then creates, with every attempted expense recorded in one ServerResults. Outcomes
 * are broadcast through MessagingCenter on "ReconciliationResult" and "SavePerDiemResult", and a
 * shared profile object tracks the last synced currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;
using ReconciliationResultsEnum = Galdetec.App.Enum.ReconciliationResultsEnum;

namespace Galdetec.App.Synchronizers
{
    /// <summary>
    /// Registers this synchronizer under the "TwoWaySyncStrategy" strategy for the "expense" and
    /// "impersonation" groups.
    /// </summary>
    [SynchronizatonStrategy("TwoWaySyncStrategy", Group = "expense,impersonation")]
    public class ExpenseSynchronizer : BaseEntitySynchronizer<Expense>
    {
        private readonly IExpenseService _service;
        private readonly IExpenseRepository _repository;
        private readonly IExpenseManager _expenseManager;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly IAttachmentManager _attachmentManager;
        /// <summary>
        /// Read only to find expenses that have a reconciliation image, so incoming updates for
        /// them can be skipped.
        /// </summary>
        private readonly IImageRepository _imageRepository;
        private readonly IProfileManager _profileManager;
        /// <summary>
        /// Persists the active profile when its currency is changed to follow a synced expense.
        /// </summary>
        private readonly IProfileRepository _profileRepository;
        /// <summary>
        /// Looked up after a successful update to copy the currency sign onto the expense.
        /// </summary>
        private readonly ICurrencyRepository _currencyRepository;
        /// <summary>
        /// Source of the UTC time stamped into ImageURLGeneration on every incoming add and update.
        /// </summary>
        private readonly ITimeHandler _timeHandler;

        /// <summary>
        /// Only stores its dependencies; _mapper is inherited from the base synchronizer.
        /// </summary>
        public ExpenseSynchronizer(IImageRepository imageRepository,
            IAttachmentManager attachmentManager,
            IExpenseService service,
            IExpenseRepository repository,
            IExpenseManager expenseManager,
            IDynamicFieldValueRepository dynamicFieldValueRepository,
            IImageUploadManager imageUploadManager,
            IProfileManager profileManager,
            IProfileRepository profileRepository,
            ICurrencyRepository currencyRepository, ITimeHandler timeHandler)
        {
            _service = service;
            _repository = repository;
            _expenseManager = expenseManager;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _imageUploadManager = imageUploadManager;
            _attachmentManager = attachmentManager;
            _imageRepository = imageRepository;
            _profileManager = profileManager;
            _profileRepository = profileRepository;
            _currencyRepository = currencyRepository;
            _timeHandler = timeHandler;
        }

        /// <summary>
        /// Expenses still in Draft or Uploading keep every local value. Otherwise the remote copy
        /// wins for state, amount, amount text, provider and date, and all other local fields stay
        /// as they are. The direction argument is not consulted.
        /// </summary>
        public override void ResolveConflict(Expense local, Expense remote, SynchronizationDirection direction)
        {
            // Avoid conflict resolution by forcing local
            if (local.State == ExpenseStateDTO.Draft || local.State == ExpenseStateDTO.Uploading)
            {
                return;
            }

            // State is copied first, but nothing below depends on that order.
            local.State = remote.State;
            local.Ammount = remote.Ammount;
            local.AmmountStr = remote.AmmountStr;
            local.Provider = remote.Provider;
            local.Date = remote.Date;
        }

        /// <summary>
        /// Applies server changes locally. The steps run in a fixed order: filtering, then time
        /// stamps, then the reconciliation check, then the repository write, then the child data.
        /// </summary>
        public override void UpdateDatabaseEntities(List<Expense> adds, List<Expense> updates)
        {
            // Seed-matched adds are moved into updates here, before the time stamps, so they are
            // still stamped and saved as updates.
            FilterUploadingExpenses(adds, updates);
            // Runs after FilterUploadingExpenses, so expenses moved into updates can also be
            // dropped if they carry a reconciliation image.
            FilterConciliatingExpenses(updates);
            foreach (var add in adds)
            {
                add.ImageURLGeneration = _timeHandler.GetUTCDate();
            }

            foreach (var update in updates)
            {
                update.ImageURLGeneration = _timeHandler.GetUTCDate();
            }

            // Must run before the repository write, because it compares the state still stored
            // locally with the incoming state. After saving, the two would always match.
            CheckExistsAnyUpdatedExpenseRealTimeReconciled(updates);

            // The lists are passed by ref, so the loops below use whatever lists the base helper
            // leaves in place.
            UpdateDatabaseEntitiesUsingRepository(_repository, ref adds, ref updates);

            // Child data is saved only after the parent rows are written. Each entity is mapped to
            // a DTO because the manager methods take DTOs.
            foreach (var expense in adds)
            {
                var expenseDTO = _mapper.Map<Expense, DTO.Expense>(expense);
                _expenseManager.SaveDynamicFieldValues(expenseDTO);
                _attachmentManager.SaveAttachedImages(expenseDTO);
                _expenseManager.SaveCustomVATRateAmounts((expenseDTO));
                _expenseManager.SavePerDiemExpense(expenseDTO);
                _expenseManager.SaveExpenseBankMovements(expenseDTO);
            }

            foreach (var expense in updates)
            {
                var expenseDTO = _mapper.Map<Expense, DTO.Expense>(expense);
                _expenseManager.SaveDynamicFieldValues(expenseDTO);
                _attachmentManager.SaveAttachedImages(expenseDTO);
                _expenseManager.SaveCustomVATRateAmounts((expenseDTO));
                _expenseManager.SavePerDiemExpense(expenseDTO);
                _expenseManager.SaveExpenseBankMovements(expenseDTO);
            }
        }

        /// <summary>
        /// Requests changes since the timestamp in the profile's culture. A null service result
        /// becomes an empty sequence, so callers never get null.
        /// </summary>
        public async override Task<IEnumerable<Expense>> GetChangedEntitiesFromServer(DateTime timestamp, bool isFirstSync)
        {
            var results = await _service.GetExpense<DTO.Expense>(timestamp, isFirstSync, _profileManager.GetCultureInfoCode());
            return results?.Select(r => _mapper.Map<DTO.Expense, Expense>(r)) ?? Enumerable.Empty<Expense>();
        }

        /// <summary>
        /// Child collections are loaded onto both lists before any request, because the mapper
        /// builds the request DTOs from them.
        /// </summary>
        public async override Task<ServerResults<Expense>> UpdateServerEntities(IEnumerable<Expense> adds, IEnumerable<Expense> updates, IEnumerable<Expense> deletes)
        {
            _expenseManager.LoadDynamicFieldValues(updates);
            _expenseManager.LoadDynamicFieldValues(adds);
            _attachmentManager.LoadAttachedImages(updates);
            _attachmentManager.LoadAttachedImages(adds);
            _expenseManager.LoadCustomVATRateAmounts(updates);
            _expenseManager.LoadCustomVATRateAmounts(adds);
            _expenseManager.LoadPerDiem(updates);
            _expenseManager.LoadPerDiem(adds);
            _expenseManager.LoadExpenseBankMovements(updates);
            _expenseManager.LoadExpenseBankMovements(adds);
            ServerResults<Expense> results = new ServerResults<Expense>();

            // A single profile instance is shared by updates and creates. ChangeCurrencyIfNeeded
            // mutates it, so later expenses compare against the already changed currency.
            var profile = _profileManager.GetActiveProfile();

            // Updates run before deletes and creates. Per expense, success or failure only affects
            // that expense's entry in results.
            await UpdateExpenses(updates, results, profile);
            await DeleteExpenses(deletes, results);
            await CreateExpenses(adds, results, profile);

            return results;
        }

        /// <summary>
        /// Posts each new expense. Invalid expenses are skipped entirely and never added to
        /// results.
        /// </summary>
        private async Task CreateExpenses(IEnumerable<Expense> adds, ServerResults<Expense> results, DTO.Profile profile)
        {
            foreach (Expense expense in adds)
            {
                // The external id is cleared so the POST goes out without one, and the old value
                // is kept for restoring on failure.
                var localExternalId = CacheAndRemovePreviousExternalId(expense);

                //Setting seed to detect possible duplicates issues
                expense.Seed = expense.GetUniqueHash();

                // Runs after the seed is set, but validation does not use the seed.
                if (!ValidateExpense(expense))
                {
                    // Not valid expense, just skip it
                    continue;
                }

                // Per diem expenses use their own endpoint, and all other types use the general
                // one.
                var res = expense.ExpenseTypeId == (int)ExpenseTypeDTO.PerDiem
                    ? await _service.PostPerDiemExpense<DTO.PostExpenseResponse>(_mapper.Map<Expense, DTO.Expense>(expense))
                    : await _service.PostExpense<DTO.PostExpenseResponse>(_mapper.Map<Expense, DTO.Expense>(expense));

                // A success flag alone is not enough: the server must also return a non-blank
                // ExternalId.
                var succeeded = res.Succeeded && res.Data != null && !string.IsNullOrWhiteSpace(res.Data.ExternalId);
                if (succeeded)
                {
                    // Children get the new external id before the expense itself. Both helpers
                    // persist their changes immediately.
                    ReconcileDynamicFieldValueExternalIds(expense, res.Data.ExternalId);
                    ReconcilePerDiemExternalIds(expense, res.Data.ExternalId);

                    expense.ExternalId = res.Data.ExternalId;

                    // Pending images are uploaded only after ExternalId is set, so the mapped DTO
                    // carries the server id.
                    _imageUploadManager.UploadPendingImages(_mapper.Map<Expense, DTO.Expense>(expense));

                    // If the server did not add the expense under its report rule, zero ids mean
                    // "none" and become null. For example, PaymentTypeId 0 becomes null while
                    // CategoryId 7 stays 7.
                    if (res.Data is not null && res.Data.ReportRuleResponse is not null && !res.Data.ReportRuleResponse.Added)
                    {
                        expense.PaymentTypeId = res.Data.ReportRuleResponse.PaymentTypeId != 0 ? res.Data.ReportRuleResponse.PaymentTypeId : null;
                        expense.CategoryId = res.Data.ReportRuleResponse.CategoryId != 0 ? res.Data.ReportRuleResponse.CategoryId : null;
                        expense.ReportId = res.Data.ReportRuleResponse.ReportId != 0 ? res.Data.ReportRuleResponse.ReportId : null;

                        this.Toast(LiteralsHelper.GetLiteral("ManualExpensePage_ExpenseNotMeetReportRule"));
                    }

                    _expenseManager.UpdateFavouriteValues(res.Data.NewFavouriteValues);

                    // Done after the expense is accepted, so the profile currency only follows
                    // expenses the server took.
                    ChangeCurrencyIfNeeded(profile, expense);
                    // A reconciled expense is set Live, its bank movements are saved, and the UI
                    // is notified.
                    ConciliationWithoutJustifyWentOk(expense);
                    SavePerDiemWentOk(expense);

                    // A missing value defaults to false.
                    expense.HasAssociatedTip = res?.Data?.HasAssociatedTip ?? false;
                }
                else
                {
                    // When the response has no data, the null error response makes the rollback do
                    // nothing.
                    RollbackReconciliationWithoutJustify(expense, res.Data?.ErrorResponse);

                    // rollback changes done in favor of user in case of server failing
                    expense.ExternalId = localExternalId;
                }

                results.AddEntity(expense, succeeded);
            }
        }

        /// <summary>
        /// Sends each local update and then reconciles the local entity with the response. A 203
        /// status is treated as "not applied" for most post-processing.
        /// </summary>
        private async Task UpdateExpenses(IEnumerable<Expense> updates, ServerResults<Expense> results, DTO.Profile profile)
        {
            // One id is generated per batch and sent with every non-per-diem PUT in that batch.
            var testingDuplicatedExpenses = Guid.NewGuid();

            foreach (Expense expense in updates)
            {
                ApiResult<DTO.PutExpenseResponse> res;

                if (expense.ExpenseTypeId == (int)ExpenseTypeDTO.PerDiem)
                {
                    res = await _service.PutPerDiemExpense<DTO.PutExpenseResponse>(_mapper.Map<Expense, DTO.Expense>(expense));
                }
                else
                {
                    res = await _service.PutExpense<DTO.PutExpenseResponse>(_mapper.Map<Expense, DTO.Expense>(expense), testingDuplicatedExpenses.ToString());
                }

                var succeeded = res.Succeeded;

                // A successful 203 skips image uploads, favourites, currency handling and the
                // to-review resolution, but the report-rule and report-id steps below still apply.
                if (succeeded && res.StatusCode != HttpStatusCode.NonAuthoritativeInformation)
                {
                    _imageUploadManager.UploadPendingImages(_mapper.Map<Expense, DTO.Expense>(expense));

                    if (res.Data != null)
                    {
                        _expenseManager.UpdateFavouriteValues(res.Data.NewFavouriteValues);

                        // When the server returns original values, they replace the local origin
                        // amount and currency.
                        if (res.Data.OriginalBPOValuesResponse != null)
                        {
                            expense.OriginAmmount = res.Data.OriginalBPOValuesResponse.OrignalAmount;
                            expense.OriginCurrencyId = res.Data.OriginalBPOValuesResponse.OriginalCurrencyId;
                        }

                        if (res.Data.RemoveExpenseAfterExtractReportReview)
                        {
                            expense.IsRemoved = true;
                        }
                    }

                    ChangeCurrencyIfNeeded(profile, expense);

                    // The sign is refreshed only when the expense currency differs from its origin
                    // currency. The lookup is limited to the active user's currencies.
                    if (expense.CurrencyId != expense.OriginCurrencyId)
                    {
                        var currency = _currencyRepository.FirstOrDefault(i => i.IdProfile == _profileManager.GetActiveUserId() && i.Id == expense.CurrencyId);
                        if (currency != null)
                        {
                            expense.Sign = currency.Sign;
                        }
                    }

                    SavePerDiemWentOk(expense);
                    expense.HasAssociatedTip = res?.Data?.HasAssociatedTip ?? false;

                    // Expenses waiting on a reconciliation or undo result are resolved here. Bank
                    // movements are marked, the UI is notified, and then the expense returns to
                    // Live.
                    if (expense.State == ExpenseStateDTO.ConciliatedButToReview || expense.State == ExpenseStateDTO.UndoConciliatedButToReview)
                    {
                        var reconciliationNavigationParameters = new ReconciliationNavigationParameters
                        {
                            ReconciliationExpenseId = expense.Id,
                            ReconciliationReportIdentifier = expense.ReportId
                        };

                        switch (expense.State)
                        {

                            case ExpenseStateDTO.ConciliatedButToReview:
                                _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, true);
                                reconciliationNavigationParameters.ReconciliationResults = ReconciliationResultsEnum.ReconciliationWentOK;
                                MessagingCenter.Send(reconciliationNavigationParameters, "ReconciliationResult");
                                break;

                            case ExpenseStateDTO.UndoConciliatedButToReview:
                                _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, false);
                                reconciliationNavigationParameters.ReconciliationResults = ReconciliationResultsEnum.UndoingReconciliationWentOK;
                                MessagingCenter.Send(reconciliationNavigationParameters, "ReconciliationResult");
                                break;
                        }

                        expense.State = ExpenseStateDTO.Live;
                        // Reconciled amount, currency and date come from the server when it sends
                        // them, otherwise the local values are kept.
                        expense.Ammount = res.Data?.ReconciliationValuesResponse?.Amount ?? expense.Ammount;
                        expense.CurrencyId = res.Data?.ReconciliationValuesResponse?.CurrencyId ?? expense.CurrencyId;
                        expense.Date = res.Data?.ReconciliationValuesResponse?.Date ?? expense.Date;
                    }
                }

                // Unlike the block above, this also runs for a successful 203 response.
                if (succeeded && res.Data != null && res.Data.ReportRuleResponse != null && !res.Data.ReportRuleResponse.Added)
                {
                    expense.PaymentTypeId = res.Data.ReportRuleResponse.PaymentTypeId != 0 ? res.Data.ReportRuleResponse.PaymentTypeId : null;
                    expense.CategoryId = res.Data.ReportRuleResponse.CategoryId != 0 ? res.Data.ReportRuleResponse.CategoryId : null;
                    expense.ReportId = res.Data.ReportRuleResponse.ReportId != 0 ? res.Data.ReportRuleResponse.ReportId : null;

                    this.Toast(LiteralsHelper.GetLiteral("ManualExpensePage_ExpenseNotMeetReportRule"));
                }

                // Tells the user that a 203 response refused the change because the report was
                // recovered.
                if (res.StatusCode == HttpStatusCode.NonAuthoritativeInformation && res.Data != null && !res.Data.CanUpdateInRecoveredReport)
                {
                    this.Toast(LiteralsHelper.GetLiteral("ReportPage_RecoverReport_CallBack"));
                }

                // On a 203 or a failure, the server's report id wins, and 0 is stored as null.
                if ((res.StatusCode == HttpStatusCode.NonAuthoritativeInformation || !succeeded) && res.Data != null && res.Data.ReportId != null)
                {
                    expense.ReportId = res.Data.ReportId == 0 ? null : res.Data.ReportId;
                }

                // A failed update in a to-review state is rolled back locally and then counted as
                // succeeded, so it is not reported as a failure. Other failures are recorded as
                // failed.
                if (!succeeded)
                {
                    if (expense.State == ExpenseStateDTO.ConciliatedButToReview || expense.State == ExpenseStateDTO.UndoConciliatedButToReview)
                    {
                        var reconciliationNavigationParameters = new ReconciliationNavigationParameters
                        {
                            ReconciliationExpenseId = expense.Id,
                            ReconciliationReportIdentifier = expense.ReportId
                        };

                        switch (expense.State)
                        {

                            case ExpenseStateDTO.ConciliatedButToReview:
                                // Undoes the tentative reconciliation: the movements are released
                                // and the expense's list of them is emptied.
                                _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, false);
                                expense.ConciliatedWithBankMovementsExternalIds = Enumerable.Empty<string>();
                                reconciliationNavigationParameters.ReconciliationResults = ReconciliationResultsEnum.ReconciliationWentWrong;
                                MessagingCenter.Send(reconciliationNavigationParameters, "ReconciliationResult");
                                break;

                            case ExpenseStateDTO.UndoConciliatedButToReview:
                                // A failed undo keeps the movements reconciled and marks the
                                // expense as no longer reconcilable in real time.
                                expense.IsRealTimeReconcilable = false;
                                _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, true);
                                reconciliationNavigationParameters.ReconciliationResults = ReconciliationResultsEnum.UndoingReconciliationWentWrong;
                                MessagingCenter.Send(reconciliationNavigationParameters, "ReconciliationResult");
                                break;
                        }

                        expense.State = ExpenseStateDTO.Live;
                        succeeded = true;
                    }
                }


                results.AddEntity(expense, succeeded);
            }
        }

        /// <summary>
        /// Deletes each expense on the server by its external id and records the boolean result.
        /// </summary>
        private async Task DeleteExpenses(IEnumerable<Expense> deletes, ServerResults<Expense> results)
        {
            foreach (Expense expense in deletes)
            {
                var succeeded = await _service.DeleteExpense(expense.ExternalId);

                // Bank movements of a reconciled expense that is not under review are released
                // whatever the delete returned. A message is sent only when the manager returns an
                // expense for them.
                if (expense.IsReconciled && !expense.IsToReview)
                {
                    var dto = _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, false);

                    if (dto is not null)
                    {
                        MessagingCenter.Send(new ReconciliationNavigationParameters
                        {
                            ReconciliationExpenseId = dto.Id,
                            ReconciliationReportIdentifier = dto.ReportId,
                            ReconciliationResults = Enum.ReconciliationResultsEnum.UndoingReconciliationWentOK
                        }, "ReconciliationResult");
                    }
                }

                results.AddEntity(expense, succeeded);
            }
        }

        /// <summary>
        /// Makes the profile currency follow the synced expense. An expense without a currency, or
        /// one already matching, causes no write. For example, profile 1 and expense 2 sets the
        /// profile to 2 and saves it.
        /// </summary>
        private void ChangeCurrencyIfNeeded(DTO.Profile profile, Expense expense)
        {
            if (expense.CurrencyId.HasValue && profile.CurrencyId != expense.CurrencyId.Value)
            {
                profile.CurrencyId = expense.CurrencyId.Value;
                _profileRepository.Update(profile);
            }
        }

        /// <summary>
        /// Returns the previous external id, which may be null, and leaves the expense without one.
        /// </summary>
        private string CacheAndRemovePreviousExternalId(Expense expense)
        {
            var externalId = expense.ExternalId;
            expense.ExternalId = null;
            return externalId;
        }

        /// <summary>
        /// Every dynamic field value gets the expense's new external id and is saved one by one
        /// through its repository.
        /// </summary>
        private void ReconcileDynamicFieldValueExternalIds(Expense expense, string externalId)
        {
            foreach (var dfv in expense.DynamicFieldValues)
            {
                dfv.ExternalId = externalId;
                _dynamicFieldValueRepository.Update(_mapper.Map<DynamicFieldValue, DTO.DynamicFieldValue>(dfv));
            }
        }

        /// <summary>
        /// An expense without per diem is left alone. Otherwise the header and every item get the
        /// id, and the whole per diem is saved once.
        /// </summary>
        private void ReconcilePerDiemExternalIds(Expense expense, string externalId)
        {
            if (expense.PerDiem != null)
            {
                expense.PerDiem.ExpenseExternalId = externalId;

                foreach (var perDiemItem in expense.PerDiem.Items)
                {
                    perDiemItem.ExpenseExternalId = externalId;
                }
                _expenseManager.UpdatePerDiemExpense(expense.PerDiem);
            }
        }

        /// <summary>
        /// Removes from updates every expense whose Id matches the entity of a Reconciliation
        /// image, so incoming data does not overwrite it.
        /// </summary>
        private void FilterConciliatingExpenses(List<Expense> updates)
        {
            // Skips the image query when there is nothing to filter.
            if (updates.Any())
            {
                var conciliatingExpenses = _imageRepository.Select(x => x.ImageType == ImageType.Reconciliation)
                                                           .Select(y => y.EntityId);

                foreach (int conciliatingExpense in conciliatingExpenses)
                {

                    if (updates.Any(x => x.Id == conciliatingExpense))
                    {
                        // Removes only the first expense with that Id on each pass. A repeated
                        // image entity id leads to another pass.
                        updates.Remove(updates.FirstOrDefault(x => x.Id == conciliatingExpense));
                    }
                }
            }
        }

        /// <summary>
        /// Incoming adds that have both a seed and an external id are matched to local expenses by
        /// seed. A match not under review takes the local Id and is moved to updates, so it is not
        /// inserted twice.
        /// </summary>
        private void FilterUploadingExpenses(List<Expense> adds, List<Expense> updates)
        {
            // ToList takes a copy, so adds can be changed inside the loop.
            var uploadingExpenses = adds.Where(e => !string.IsNullOrEmpty(e.Seed) && !string.IsNullOrEmpty(e.ExternalId)).ToList();

            foreach (Expense item in uploadingExpenses)
            {
                if (!string.IsNullOrEmpty(item.Seed))
                {
                    var found = _expenseManager.GetExpense(item.Seed);

                    if (found != null && !found.IsToReview)
                    {
                        item.Id = found.Id;
                        adds.Remove(item);
                        updates.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the active profile's required-field rules. Any failed rule makes the expense
        /// invalid, and so does a null expense, a missing profile or a removed expense.
        /// </summary>
        private bool ValidateExpense(Expense expense)
        {
            bool valid = true;
            var profile = _profileManager.GetActiveProfile();
            if (expense != null && profile != null)
            {
                // A required category needs both its name and its id.
                if (profile.CategoryRequired && (string.IsNullOrEmpty(expense.Category) || expense.CategoryId == null))
                {
                    valid = false;
                }
                if (profile.MerchantRequired && string.IsNullOrEmpty(expense.Provider))
                {
                    valid = false;
                }
                if (profile.NotesRequired && string.IsNullOrEmpty(expense.Notes))
                {
                    valid = false;
                }
                // The payment type requirement does not apply to per diem expenses.
                if (profile.PaymentTypeRequired)
                {
                    if (expense.ExpenseTypeId != (int)ExpenseTypeDTO.PerDiem)
                    {
                        if (expense.PaymentTypeId == null)
                        {
                            valid = false;
                        }
                    }
                }
                if (profile.ProjectRequired && expense.ProjectId == null)
                {
                    valid = false;
                }
                if (expense.IsRemoved)
                {
                    valid = false;
                }
                // Custom VAT amounts are required only when VATExempt is explicitly false. A null
                // value counts as exempt through ?? true, so it passes.
                if (profile.CustomVATsRequiredInfo && (expense.CustomVATRateAmounts == null || !expense.CustomVATRateAmounts.Any()) && !(expense.VATExempt ?? true))
                {
                    valid = false;
                }
            }
            else
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Acts only for the four listed error responses. It deletes the locally created expense
        /// through both the manager and the repository, releases its bank movements and reports
        /// that reconciliation went wrong.
        /// </summary>
        private void RollbackReconciliationWithoutJustify(Expense expense, ErrorResponse? errorResponse)
        {
            if (errorResponse != null && (errorResponse == ErrorResponse.ConciliatedExpenseCantHaveChangeSignal || errorResponse == ErrorResponse.ConciliatedExpenseHasMissingDataSignal
                                       || errorResponse == ErrorResponse.AmountAndCurrencyCantBeChanged || errorResponse == ErrorResponse.DateCantBeChanged))
            {
                var createdExpense = _repository.FirstOrDefault(i => i.Id == expense.Id);
                if (createdExpense != null)
                {
                    _expenseManager.DeleteExpense(createdExpense);
                    _repository.Delete(createdExpense);
                }

                var dto = _expenseManager.UpdateBankMovementsReconciliationState(expense.ConciliatedWithBankMovementsExternalIds, false);
                if (dto is not null)
                {
                    MessagingCenter.Send(new ReconciliationNavigationParameters
                    {
                        ReconciliationExpenseId = dto.Id,
                        ReconciliationReportIdentifier = dto.ReportId,
                        ReconciliationResults = Enum.ReconciliationResultsEnum.ReconciliationWentWrong
                    }, "ReconciliationResult");
                }
            }
        }

        /// <summary>
        /// Only reconciled expenses are affected: they become Live, their bank movements are saved,
        /// and the UI gets a "without justify" success message.
        /// </summary>
        private void ConciliationWithoutJustifyWentOk(Expense expense)
        {
            if (expense.IsReconciled)
            {
                expense.State = ExpenseStateDTO.Live;
                _expenseManager.SaveExpenseBankMovements(expense);

                MessagingCenter.Send(new ReconciliationNavigationParameters
                {
                    ReconciliationExpenseId = expense.Id,
                    ReconciliationReportIdentifier = expense.ReportId,
                    ReconciliationResults = Enum.ReconciliationResultsEnum.ReconciliationWithoutJustifyWentOK
                }, "ReconciliationResult");
            }
        }

        /// <summary>
        /// For per diem expenses only, sends "True" or "False" depending on whether the expense has
        /// a report id.
        /// </summary>
        private void SavePerDiemWentOk(Expense expense)
        {
            if (expense.ExpenseTypeId == (int)ExpenseTypeDTO.PerDiem)
            {
                MessagingCenter.Send(expense.ReportId.HasValue.ToString(), "SavePerDiemResult");
            }
        }

        /// <summary>
        /// Looks only at reconciled, Live updates that have an image path and picks the most
        /// recently updated one. If its stored state differs from the incoming state, a single
        /// success message is sent for it. Because of this, at most one message goes out per batch.
        /// </summary>
        private void CheckExistsAnyUpdatedExpenseRealTimeReconciled(List<Expense> updatedExpenses)
        {
            var reconciledExpenses = updatedExpenses.Where(i => i.IsReconciled && !string.IsNullOrWhiteSpace(i.ImagePath) && i.State == ExpenseStateDTO.Live).ToList();
            if (reconciledExpenses.Any())
            {
                var lastUpdatedExpense = reconciledExpenses.OrderByDescending(i => i.UpdatedAt).First();
                var lastUpdatedExpenseState = _expenseManager.GetExpense(lastUpdatedExpense.Id).State;
                // The two states are compared by their numeric values.
                if ((int)lastUpdatedExpenseState != (int)lastUpdatedExpense.State)
                {
                    MessagingCenter.Send(new ReconciliationNavigationParameters
                    {
                        ReconciliationExpenseId = lastUpdatedExpense.Id,
                        ReconciliationReportIdentifier = lastUpdatedExpense.ReportId,
                        ReconciliationResults = Enum.ReconciliationResultsEnum.ReconciliationWentOK
                    }, "ReconciliationResult");
                }
            }
        }
    }
}
