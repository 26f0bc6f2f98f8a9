/*
 * Manages expenses stored on the device for the active profile: it reads them from the expense
 * repository and fills in their child rows (dynamic field values, custom VAT amounts, attached
 * images, alerts, per-diem data and bank-movement links), all keyed by the expense's ExternalId.
 * Writes use a replace pattern: the child rows for an ExternalId are deleted and then added again
 * from the expense. SaveExpense is the one path that groups its writes in a transaction context
 * committed outbound, while the methods ending in NoSync wrap their repository writes in a
 * no-synchronization context. Other methods match expenses with bank movements, download missing
 * records through the expense service when the network is up, refresh image URLs and report
 * long-waiting expenses to App Center analytics. Entity-typed overloads fill or save the same data
 * on Data.Entities objects through AutoMapper.
 */
using AutoMapper;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Galdetec.App.Managers
{
    public class ExpenseManager : IExpenseManager
    {
        /// <summary>
        /// Supplies two kinds of context: the transaction context that SaveExpense commits with the
        /// OutBound direction, and the no-synchronization context that the NoSync methods,
        /// ConcilieCapture and GetExpenseImage wrap their repository writes in.
        /// </summary>
        private readonly ISynchronizer _synchronizer;
        private readonly IExpenseRepository _expenseRepository;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly ICustomVATRateAmountRepository _customVATRateAmountRepository;
        private readonly IExpenseDynamicFieldRepository _expenseDynamicFieldRepository;
        private readonly IDynamicFieldRepository _dynamicFieldRepository;
        private readonly IExpenseService _expenseService;
        private readonly IAttachmentManager _attachmentManager;
        private readonly IConciliationManager _conciliationManager;
        private readonly IAlertRepository _alertRepository;
        private readonly IImageRepository _imageRepository;
        private readonly IProfileManager _profileManager;
        private readonly IExpenseWaitingToBeProcessedLongTimeRepository _expenseWaitingToBeProcessedLongTimeRepository;
        private readonly ITimeHandler _timeHandler;
        private readonly IImageDownloaderManager _imageDownloaderManager;
        private readonly IReportManager _reportManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IPerDiemExpenseRepository _perDiemExpenseRepository;
        private readonly IPerDiemItemRepository _perDiemItemRepository;
        /// <summary>
        /// Link rows pairing an expense ExternalId with a bank movement ExternalId. They are the
        /// stored form of each expense's ConciliatedWithBankMovementsExternalIds list.
        /// </summary>
        private readonly IExpenseBankMovementsRepository _expenseBankMovementsRepository;
        private readonly IMapper _mapper;

        /// <summary>
        /// Only stores the injected dependencies. No call is made here, so an instance can be built
        /// before any profile is active.
        /// </summary>
        public ExpenseManager(
            IImageRepository imageRepository,
            ISynchronizer synchronizer,
            IExpenseRepository expenseRepository,
            IExpenseService expenseService,
            ITimeHandler timeHandler,
            IDynamicFieldValueRepository dynamicFieldValueRepository,
            IExpenseDynamicFieldRepository expenseDynamicFieldRepository,
            IDynamicFieldRepository dynamicFieldRepository,
            IAttachmentManager attachmentManager,
            IConciliationManager conciliationManager,
            IAlertRepository alertRepository,
            IProfileManager profileManager,
            ICustomVATRateAmountRepository customVATRateAmountRepository,
            IExpenseWaitingToBeProcessedLongTimeRepository expenseWaitingToBeProcessedLongTimeRepository,
            IImageDownloaderManager imageDownloaderManager,
            IReportManager reportManager,
            IConnectivityManager connectivityManager,
            IPerDiemExpenseRepository perDiemExpenseRepository,
            IPerDiemItemRepository perDiemItemRepository,
            IExpenseBankMovementsRepository expenseBankMovementsRepository,
            IMapper mapper)
        {
            _synchronizer = synchronizer;
            _expenseRepository = expenseRepository;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _customVATRateAmountRepository = customVATRateAmountRepository;
            _expenseDynamicFieldRepository = expenseDynamicFieldRepository;
            _dynamicFieldRepository = dynamicFieldRepository;
            _attachmentManager = attachmentManager;
            _conciliationManager = conciliationManager;
            _expenseService = expenseService;
            _alertRepository = alertRepository;
            _imageRepository = imageRepository;
            _profileManager = profileManager;
            _expenseWaitingToBeProcessedLongTimeRepository = expenseWaitingToBeProcessedLongTimeRepository;
            _timeHandler = timeHandler;
            _imageDownloaderManager = imageDownloaderManager;
            _reportManager = reportManager;
            _connectivityManager = connectivityManager;
            _perDiemExpenseRepository = perDiemExpenseRepository;
            _perDiemItemRepository = perDiemItemRepository;
            _expenseBankMovementsRepository = expenseBankMovementsRepository;
            _mapper = mapper;
        }

        #region Common Methods

        /// <summary>
        /// Lists the active profile's unsubmitted expenses: those with no ReportId that are not
        /// marked for review. Expenses whose Source is CaptureBankMovement are kept only when the
        /// profile has ReconciliationV3Enabled. Records are loaded by the profile's IdMaster, not
        /// its IdProfile.
        /// </summary>
        public IEnumerable<Expense> GetSavedExpensesCurrentUser()
        {
            var currentProfile = _profileManager.GetActiveProfile();

            return GetExpenses(currentProfile.IdMaster).Where(i => !i.ReportId.HasValue && !i.IsToReview && (currentProfile.ReconciliationV3Enabled || i.Source != ExpenseSourceEnum.CaptureBankMovement));
        }


        /// <summary>
        /// Returns the expenses of the given report that are not marked for review.
        /// GetReportToReviewExpenses below is its complement for the same report.
        /// </summary>
        public IEnumerable<Expense> GetReportExpensesCurrentUser(int profileId, int reportId)
        {
            return GetExpenses(profileId).Where(i => i.ReportId == reportId && !i.IsToReview);
        }

        public IEnumerable<Expense> GetReportToReviewExpenses(int profileId, int reportId)
        {
            return GetExpenses(profileId).Where(i => i.ReportId == reportId && i.IsToReview);
        }

        /// <summary>
        /// Shared base filter for the list methods. It excludes soft-deleted rows (see
        /// DeleteExpense), justificant rows and bank movements already reconciled. It then attaches
        /// each expense's bank-movement link list as the expense is read.
        /// </summary>
        private IEnumerable<Expense> GetExpenses(int profileId)
        {
            return _expenseRepository.Select(x => x.IdProfile == profileId && !x.IsRemoved && !x.IsJustificant && !x.BankMovementConciliated).Select(x => FillExpenseBankMovements(x));
        }

        /// <summary>
        /// Narrows the unsubmitted list to the Ready state. GetPendingExpenses below does the same
        /// for PendingOnGaldetec, so both inherit the review and report filters of
        /// GetSavedExpensesCurrentUser.
        /// </summary>
        public IEnumerable<Expense> GetExpensesReadyWithoutReport()
        {
            return GetSavedExpensesCurrentUser().Where(x => x.State == ExpenseStateEnum.Ready);
        }

        public IEnumerable<Expense> GetPendingExpenses()
        {
            return GetSavedExpensesCurrentUser().Where(x => x.State == ExpenseStateEnum.PendingOnGaldetec);
        }

        /// <summary>
        /// Replaces the link list with the BankMovementExternalIds of every link row whose
        /// ExpenseExternalId matches. This lookup ignores the profile, unlike
        /// LoadExpenseBankMovements. The same instance is returned so the method can be used inside
        /// a LINQ Select.
        /// </summary>
        private Expense FillExpenseBankMovements(Expense expense)
        {
            expense.ConciliatedWithBankMovementsExternalIds = _expenseBankMovementsRepository.Select(v => v.ExpenseExternalId == expense.ExternalId).Select(v => v.BankMovementExternalId);

            return expense;
        }

        /// <summary>
        /// The three single-expense getters below follow the same pattern: find the first match by
        /// Id, Seed or ExternalId, and when one is found fill its child data through
        /// GetExpenseExtraInfo. They return null when nothing matches.
        /// </summary>
        public Expense GetExpense(int id)
        {
            var expense = _expenseRepository.FirstOrDefault(e => e.Id == id);

            if (expense != null)
                GetExpenseExtraInfo(expense);

            return expense;
        }

        public Expense GetExpense(string seed)
        {
            var expense = _expenseRepository.FirstOrDefault(e => e.Seed == seed);

            if (expense != null)
                GetExpenseExtraInfo(expense);

            return expense;
        }

        public Expense GetExpenseByExternalId(string externalId)
        {
            var expense = _expenseRepository.FirstOrDefault(e => e.ExternalId == externalId);

            if (expense != null)
                GetExpenseExtraInfo(expense);

            return expense;
        }

        /// <summary>
        /// Resolves in two steps, first the link row for the bank movement and then the expense
        /// named by that row's ExpenseExternalId. Child data is filled only when an expense is
        /// found.
        /// </summary>
        public Expense GetExpenseByBankMovementExternalId(string cardTransacionExternalId)
        {
            var expenseBankMovement = _expenseBankMovementsRepository.FirstOrDefault(e => e.BankMovementExternalId == cardTransacionExternalId);

            var expense = _expenseRepository.FirstOrDefault(e => e.ExternalId == expenseBankMovement?.ExpenseExternalId);

            if (expense != null)
                GetExpenseExtraInfo(expense);

            return expense;
        }

        /// <summary>
        /// Attaches child data to an expense read on its own. Images are looked up by the numeric
        /// Id and ImageType.Expensive, while the other rows are looked up by ExternalId. Alerts are
        /// queried only when HasAlerts is set; otherwise the Alerts property is left as it was.
        /// </summary>
        private void GetExpenseExtraInfo(Expense expense)
        {
            expense.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == expense.ExternalId);
            expense.AttachedImages = _attachmentManager.GetAttachedImages(expense.Id, (int)ImageType.Expensive);
            expense.CustomVATRateAmounts = _customVATRateAmountRepository.Select(v => v.ExternalId == expense.ExternalId).ToList();
            FillExpenseBankMovements(expense);

            if (expense.HasAlerts)
            {
                expense.Alerts = _alertRepository.Select(i => i.ExpenseId == expense.Id).Select(i => i.Description).ToArray();
            }
        }

        /// <summary>
        /// Saves a new or edited expense together with all of its child rows inside one transaction
        /// context. The context is committed outbound for the Expense entity only after every write
        /// succeeds; an exception before Commit leaves the using block without committing.
        /// </summary>
        public Expense SaveExpense(Expense expense)
        {
            if (expense.State == ExpenseStateEnum.PendingOnGaldetec)
            {
                // Saving while the state is still PendingOnGaldetec means the user categorized it
                // before processing finished. This is only tracked, and the save goes ahead as
                // normal.
                Analytics.TrackEvent("Expense categorized before BPO finishes", new Dictionary<string, string> { { "Expense_ExternalId", expense.ExternalId } });
            }

            Expense savedExpense;

            using (var context = _synchronizer.CreateTransactionContext())
            {
                // The ExternalId must be set before any child rows are written, because dynamic
                // values, VAT amounts, per-diem rows and links are all keyed by it. A random Guid
                // string is used until ConcilieCapture may replace it.
                if (string.IsNullOrWhiteSpace(expense.ExternalId))
                {
                    expense.ExternalId = GetTemporalExtenalId();
                }

                // A bank movement always takes the Add path, even when it already has an Id, so
                // saving one creates a new expense record instead of changing the movement.
                if (expense.Id == 0 || expense.IsBankMovement)
                {
                    savedExpense = _expenseRepository.Add(expense);
                    _attachmentManager.RelateUnassignedImagesToEntity(savedExpense.Id);

                    // The incoming movement is marked as reconciled, detached from any report and
                    // written without sync. The new record then gets a one-item link list holding
                    // the movement's ExternalId, the Conciliated state and a null Source.
                    // SaveExpenseBankMovements below turns that list into a link row.
                    if (expense.IsBankMovement)     //only if we are creating a bank movement, save bank movement information on ExpenseBankMovements
                    {
                        expense.BankMovementConciliated = true;
                        expense.ReportId = null;
                        UpdateExpenseNoSync(expense);
                        savedExpense.ConciliatedWithBankMovementsExternalIds = new List<string>() { expense.ExternalId };
                        savedExpense.State = ExpenseStateEnum.Conciliated;
                        savedExpense.Source = null;
                        _expenseRepository.Update(savedExpense);
                    }
                }
                else
                {
                    // Si el estado del gasto es de Incident y lo recategorizamos en la App,
                    // volvemos a cambiar el estado a Ready
                    if (expense.State == ExpenseStateEnum.InciditedReceipt || expense.State == ExpenseStateEnum.InciditedCapture)
                    {
                        expense.State = ExpenseStateEnum.Ready;
                    }

                    savedExpense = _expenseRepository.Update(expense);
                }

                // These child writes use savedExpense, so they depend on ExternalId having been
                // set above. Each of them deletes the existing rows for that ExternalId before
                // adding the new ones.
                SaveDynamicFieldValues(savedExpense);
                SaveCustomVATRateAmounts(savedExpense);
                SavePerDiemExpense(savedExpense);
                SaveExpenseBankMovements(savedExpense);

                // For expenses that need a receipt, an image is made the justificant only when the
                // active profile already has an Expensive image whose EntityId equals the saved
                // Id. Otherwise the expense is saved without one.
                if (expense.NeedReceipt)
                {
                    var currentProfile = _profileManager.GetActiveProfile();
                    if (_imageRepository.Select(x => x.IdProfile == currentProfile.IdProfile && x.ImageType == ImageType.Expensive && x.EntityId == savedExpense.Id).Any())
                    {
                        _conciliationManager.AssignJustificantImage(savedExpense.Id);
                    }
                }

                // Attachments are saved before AssignImages runs, and both run before Commit so
                // they are part of the same transaction context.
                _attachmentManager.SaveAttachedImages(savedExpense);
                _attachmentManager.AssignImages(savedExpense.Id);

                context.Commit<Galdetec.App.Data.Entities.Expense>(SynchronizationDirection.OutBound);
            }

            return savedExpense;
        }

        /// <summary>
        /// Builds a new expense from a bank movement so the two can be reconciled. Amount,
        /// category, payment type, report, project, VAT and notes are copied, and the link list is
        /// set to the movement's ExternalId. The record starts in SaveOnGaldetec with a fresh Seed
        /// and a temporary Guid ExternalId, and it is added without sync.
        /// </summary>
        public Expense AddExpenseToReconcile(Expense bankMovement)
        {
            Expense savedExpense;

            var expense = new Expense
            {
                State = ExpenseStateEnum.SaveOnGaldetec,
                Date = bankMovement.Date,
                Ammount = bankMovement.Ammount,
                CurrencyId = bankMovement.CurrencyId,
                Sign = bankMovement.Sign,
                Provider = bankMovement.Provider,
                ConciliatedWithBankMovementsExternalIds = new List<string> { bankMovement.ExternalId },
                CategoryId = bankMovement.CategoryId,
                Category = bankMovement.Category,
                PaymentType = bankMovement.PaymentType,
                PaymentTypeId = bankMovement.PaymentTypeId,
                ReportId = bankMovement.ReportId,
                ProjectId = bankMovement.ProjectId,
                IsRepayable = bankMovement.IsRepayable,
                VATExempt = bankMovement.VATExempt,
                CustomVATRateAmounts = bankMovement.CustomVATRateAmounts,
                DynamicFieldValues = bankMovement.DynamicFieldValues,
                FinalAmmountStr = bankMovement.FinalAmmountStr,
                Notes = bankMovement.Notes
            };

            // The Seed hash is computed from the expense with the current UTC time, so two
            // expenses built from the same movement at different moments get different seeds.
            expense.Seed = expense.GetDTOUniqueHash(true, _timeHandler.GetUTCDate());
            expense.ExternalId = GetTemporalExtenalId();

            savedExpense = AddExpenseNoSync(expense);
            _attachmentManager.RelateUnassignedImagesToEntity(savedExpense.Id);

            // Only dynamic values and VAT amounts are written here. Per-diem data and link rows
            // are not saved by this method. The values are then reloaded so the returned expense
            // carries the field Type taken from the profile configuration.
            SaveDynamicFieldValues(savedExpense);
            SaveCustomVATRateAmounts(savedExpense);

            LoadDynamicFieldValues(savedExpense);
            LoadCustomVATRateAmounts(savedExpense);

            return savedExpense;
        }

        public void UpdateExpenseNoSync(Expense expense)
        {
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                _expenseRepository.Update(expense);
            }
        }

        /// <summary>
        /// Writes the child rows and attachments first, then updates the expense itself inside a
        /// no-sync context. Only that final update sits in the no-sync context; the child writes
        /// before it are outside it.
        /// </summary>
        public void UpdateFullExpenseNoSync(Expense expense)
        {
            SaveDynamicFieldValues(expense);
            SaveCustomVATRateAmounts(expense);

            _attachmentManager.SaveAttachedImages(expense);
            _attachmentManager.AssignImages(expense.Id);

            using (_synchronizer.CreateNoSynchronizationContext())
            {
                _expenseRepository.Update(expense);
            }
        }

        public Expense AddExpenseNoSync(Expense expense)
        {
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                return _expenseRepository.Add(expense);
            }
        }

        /// <summary>
        /// Soft delete. Every child row keyed by the ExternalId is removed, together with the
        /// Expensive images for the Id, and the expense is then flagged IsRemoved and updated,
        /// which hides it from GetExpenses. A null argument does nothing.
        /// </summary>
        public void DeleteExpense(Expense expense)
        {
            if (expense != null)
            {
                _dynamicFieldValueRepository.DeleteByExternalId(expense.ExternalId);
                _customVATRateAmountRepository.DeleteByExternalId(expense.ExternalId);
                _attachmentManager.RemoveAttachedImages(expense.Id, (int)ImageType.Expensive);

                _perDiemExpenseRepository.DeleteByExpenseExternalId(expense.ExternalId);
                _perDiemItemRepository.DeleteByExpenseExternalId(expense.ExternalId);

                _expenseBankMovementsRepository.DeleteByExpenseExternalId(expense.ExternalId);

                expense.IsRemoved = true;
                _expenseRepository.Update(expense);
            }
        }

        /// <summary>
        /// Bank movements of the active profile for one payment type that are not deleted or
        /// reconciled yet, with Source set to BankMovement or CaptureBankMovement. The active
        /// profile is read inside the query predicate.
        /// </summary>
        public IEnumerable<Expense> GetReconcilableBankMovements(int paymentTypeId)
        {
            return _expenseRepository.Select(i => i.IdProfile == _profileManager.GetActiveProfile().IdProfile && !i.IsRemoved &&
                i.PaymentTypeId == paymentTypeId && !i.BankMovementConciliated &&
                (i.Source == (int)ExpenseSourceEnum.BankMovement || i.Source == (int)ExpenseSourceEnum.CaptureBankMovement));
        }

        /// <summary>
        /// Expenses that can be matched to a bank movement. They must be Ready, not under review,
        /// have an ImagePath and be flagged IsRealTimeReconcilable. The IsReconciled filter runs
        /// after FillExpenseBankMovements has set each expense's link list. The result is then
        /// limited to expenses with no report or a report still in Draft.
        /// </summary>
        public IEnumerable<Expense> GetReconcilableExpenses(int paymentTypeId)
        {
            var profileId = _profileManager.GetActiveProfile().IdProfile;

            var reconcilableExpenses = _expenseRepository.Select(i => i.IdProfile == profileId && !i.IsRemoved &&
                 i.PaymentTypeId == paymentTypeId && i.IsRealTimeReconcilable && !i.IsToReview && i.ImagePath != null && i.State == (int)ExpenseStateEnum.Ready)
                .Select(i => FillExpenseBankMovements(i)).Where(i => !i.IsReconciled);

            return GetReconciliableExpensesInAllowedState(reconcilableExpenses);
        }

        /// <summary>
        /// Loads the dynamic values for the expense's ExternalId and copies Type from the matching
        /// field configuration of the active profile. Values with no configuration keep their
        /// stored Type. Without an active profile, DynamicFieldValues is left unchanged.
        /// </summary>
        public void LoadDynamicFieldValues(Expense expense)
        {
            var currentProfile = _profileManager.GetActiveProfile();

            if (currentProfile == null)
                return;

            var expenseExternalId = expense.ExternalId;

            expense.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == expenseExternalId).Select(v =>
            {
                var configValue = _expenseDynamicFieldRepository.FirstOrDefault(f => f.Id == v.DynamicFieldId && f.IdProfile == currentProfile.IdProfile);
                if (configValue != null)
                {
                    v.Type = configValue.Type;
                }
                return v;
            }).ToList();
        }

        public void LoadCustomVATRateAmounts(Expense expense)
        {
            var expenseExternalId = expense.ExternalId;
            expense.CustomVATRateAmounts = _customVATRateAmountRepository.Select(v => v.ExternalId == expenseExternalId).ToList();
        }

        /// <summary>
        /// Fills stored entities before they are sent: the same values as for a single expense,
        /// in entity form.
        /// </summary>
        public void LoadDynamicFieldValues(IEnumerable<Galdetec.App.Data.Entities.Expense> expenses)
        {
            var currentProfile = _profileManager.GetActiveProfile();

            if (currentProfile == null)
                return;

            foreach (var expense in expenses)
            {
                expense.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == expense.ExternalId)
                    .Select(v => _mapper.Map<Galdetec.App.Data.Entities.DynamicFieldValue>(v))
                    .Select(v =>
                    {
                        var configValue = _expenseDynamicFieldRepository.FirstOrDefault(f => f.Id == v.DynamicFieldId && f.IdProfile == currentProfile.IdProfile);
                        if (configValue != null)
                        {
                            v.Type = configValue.Type;
                        }
                        return v;
                    }).ToList();
            }
        }

        /// <summary>
        /// Entity form of LoadCustomVATRateAmounts. Each stored amount is mapped to
        /// Data.Entities.CustomVATRateAmount. No profile check is made here.
        /// </summary>
        public void LoadCustomVATRateAmounts(IEnumerable<Galdetec.App.Data.Entities.Expense> expenses)
        {
            foreach (var expense in expenses)
            {
                expense.CustomVATRateAmounts = _customVATRateAmountRepository.Select(v => v.ExternalId == expense.ExternalId)
                    .Select(v => _mapper.Map<Galdetec.App.Data.Entities.CustomVATRateAmount>(v)).ToList();
            }
        }

        /// <summary>
        /// Replace pattern: existing rows for the ExternalId are deleted, each value is stamped
        /// with that ExternalId, and the whole collection is added. DynamicFieldValues must not be
        /// null, because the foreach would throw. An empty collection simply leaves no rows.
        /// </summary>
        public void SaveDynamicFieldValues(Expense expense)
        {
            _dynamicFieldValueRepository.DeleteByExternalId(expense.ExternalId);

            foreach (var value in expense.DynamicFieldValues)
            {
                value.ExternalId = expense.ExternalId;
            }

            _dynamicFieldValueRepository.Add(expense.DynamicFieldValues);
        }

        /// <summary>
        /// Same replace pattern for custom VAT amounts. CustomVATRateAmounts must not be null for
        /// the same reason.
        /// </summary>
        public void SaveCustomVATRateAmounts(Expense expense)
        {
            _customVATRateAmountRepository.DeleteByExternalId(expense.ExternalId);

            foreach (var customValue in expense.CustomVATRateAmounts)
            {
                customValue.ExternalId = expense.ExternalId;
            }

            _customVATRateAmountRepository.Add(expense.CustomVATRateAmounts);
        }

        public void SaveJustificant(Expense expense, byte[] imageByteArray)
        {
            _conciliationManager.AddJustificantImage(expense, expense.Id, (int)ImageType.Expensive, ImageState.New, imageByteArray);
        }

        /// <summary>
        /// Finds the expense by Seed and overwrites its ExternalId, for example replacing the Guid
        /// assigned in SaveExpense. The change is written without sync. The child rows already
        /// keyed by the old ExternalId are not rekeyed here. An unknown seed does nothing.
        /// </summary>
        public void ConcilieCapture(string seed, string externalId)
        {
            var expense = _expenseRepository.FirstOrDefault(e => e.Seed == seed);
            if (expense != null)
            {
                expense.ExternalId = externalId;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _expenseRepository.Update(expense);
                }
            }
        }

        private string GetTemporalExtenalId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns the expense image, refreshing its URL once an hour. With ImageURLGeneration 90
        /// minutes ago, TotalHours is 1.5, so a new URL is requested and stored with the current
        /// time. At 59 minutes the stored ImagePath is reused. A reply containing "ERR:", or any
        /// exception, yields the string "image_disconnected", which Xamarin.Forms converts to an
        /// ImageSource implicitly.
        /// </summary>
        public async Task<ImageSource> GetExpenseImage(Expense expense)
        {
            string urlImage;

            try
            {
                var now = _timeHandler.GetUTCDate();

                if (now.Subtract(expense.ImageURLGeneration).TotalHours >= 1)
                {
                    urlImage = await _expenseService.GetNewImageUrl<string>(expense.ExternalId);

                    if (!urlImage.Contains("ERR:"))
                    {
                        expense.ImagePath = urlImage;
                        expense.ImageURLGeneration = now;

                        using (_synchronizer.CreateNoSynchronizationContext())
                            _expenseRepository.Update(expense);
                    }
                    else return "image_disconnected";
                }
                else urlImage = expense.ImagePath;

                var byteArray = await _imageDownloaderManager.GetImageAsByteArray(urlImage);

                // The bytes are kept in a local, and the stream factory creates a new MemoryStream
                // over them on each call, so the ImageSource can be read more than once.
                var bytes = byteArray;

                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            catch (Exception e)
            {
                return "image_disconnected";
            }
        }

        /// <summary>
        /// Applies favourite default values to both the expense field configuration and the general
        /// field configuration of the active profile. A repository is updated only when a matching
        /// field exists and its DefaultValue differs. Null input or no active profile does nothing.
        /// </summary>
        public void UpdateFavouriteValues(IEnumerable<FavouriteValue> newFavouriteValues)
        {
            if (newFavouriteValues == null)
            {
                return;
            }

            var currentProfile = _profileManager.GetActiveProfile();

            if (currentProfile == null)
            {
                return;
            }

            foreach (var favouriteValueApiModel in newFavouriteValues)
            {
                var dynamicFieldsExpense = _expenseDynamicFieldRepository.FirstOrDefault(x => x.IdProfile == currentProfile.IdProfile && x.Id == favouriteValueApiModel.DynamicFieldId);

                if (dynamicFieldsExpense != null && dynamicFieldsExpense.DefaultValue != favouriteValueApiModel.DefaultValue)
                {
                    dynamicFieldsExpense.DefaultValue = favouriteValueApiModel.DefaultValue;
                    _expenseDynamicFieldRepository.Update(dynamicFieldsExpense);
                }

                var dynamicFields = _dynamicFieldRepository.FirstOrDefault(x => x.IdProfile == currentProfile.IdProfile && x.Id == favouriteValueApiModel.DynamicFieldId);

                if (dynamicFields != null && dynamicFields.DefaultValue != favouriteValueApiModel.DefaultValue)
                {
                    dynamicFields.DefaultValue = favouriteValueApiModel.DefaultValue;
                    _dynamicFieldRepository.Update(dynamicFields);
                }
            }

        }

        // Chequeará si un gasto en estado Processing lleva mucho tiempo en la BD para enviarlo a AppCenter
        public void CheckProcessingTimeAndSendReportIfNeeded(SummarizedExpense ep)
        {
            // An expense counts as waiting too long once more than LimitTimeWaitingBPOData has
            // passed since UpdatedAt. Each event is then rate-limited per expense through
            // SentToAppCenterTime.
            DateTime now = _timeHandler.GetUTCDate();
            TimeSpan elapsedTimeSinceLastUpdate = now - ep.UpdatedAt;
            bool expenseInConsideredHighProcessingTime = elapsedTimeSinceLastUpdate > Constants.LimitTimeWaitingBPOData;

            if (expenseInConsideredHighProcessingTime)
            {
                ExpenseWaitingToBeProcessedLongTime expenseWaitingToBeProcessedLongTime = _expenseWaitingToBeProcessedLongTimeRepository.FirstOrDefault(x => x.ExternalId == ep.ExternalId);

                // Si no estaba ya guardado se añade a la tabla para se revise durante la sincronización
                if (expenseWaitingToBeProcessedLongTime == null)
                {
                    // A new tracking row starts with SentToAppCenterTime at DateTime.MinValue. The
                    // time since then is far larger than any normal resend interval, so the first
                    // check after the row is created sends the event.
                    expenseWaitingToBeProcessedLongTime = _expenseWaitingToBeProcessedLongTimeRepository.Add(new ExpenseWaitingToBeProcessedLongTime() { ExternalId = ep.ExternalId, ProfileId = ep.IdProfile, SentToAppCenterTime = DateTime.MinValue });
                }

                // En AppCenter se mandará sólo una vez por cada intervalo LimitTimeToResendToAppCenter.
                if (now - expenseWaitingToBeProcessedLongTime.SentToAppCenterTime > Constants.LimitTimeToResendToAppCenter)
                {
                    const string eventToTrackInAppCenter = "Expense_Waiting_BPO_Data_Long_Time";
                    var dic = new Dictionary<string, string>
                    {
                        { "IdProfile", ep.IdProfile.ToString()},
                        { "ExternalId", ep.ExternalId },
                        { "Id", ep.Id.ToString()},
                        { "Date", ep.Date?.ToString("O") ?? DateTime.MinValue.ToString("O")},
                        { "Ammount", ep.Ammount.ToString()},
                        { "Provider", ep.Provider },
                        { "State", ep.State.ToString()},
                        { "SyncState", ep.SyncState.ToString()},
                        { "UpdatedAt", ep.UpdatedAt.ToString("O")},
                        { "IsRemoved", ep.IsRemoved.ToString()},
                        { "DaysWaitingBPOData",  elapsedTimeSinceLastUpdate.Days.ToString()},
                        { "HoursWaitingBPOData",  elapsedTimeSinceLastUpdate.Hours.ToString()},
                        { "MinutesWaitingBPOData",  elapsedTimeSinceLastUpdate.Minutes.ToString()},
                    };

                    Analytics.TrackEvent(eventToTrackInAppCenter, dic);

                    // The send time is stored only after TrackEvent returns, so the next event for
                    // this expense waits another LimitTimeToResendToAppCenter.
                    expenseWaitingToBeProcessedLongTime.SentToAppCenterTime = now;
                    _expenseWaitingToBeProcessedLongTimeRepository.Update(expenseWaitingToBeProcessedLongTime);
                }
            }
        }

        /// <summary>
        /// Clears the tracking rows of one profile. A null id does nothing.
        /// </summary>
        public void DeleteAllExpensesWaitingToBeProcessedLongTime(int? idProfile)
        {
            if (idProfile.HasValue)
            {
                _expenseWaitingToBeProcessedLongTimeRepository.DeleteByProfileId(idProfile.Value);
            }
        }

        #endregion

        /// <summary>
        /// Keeps expenses with no report and those whose report is in Draft. The report ids are
        /// passed to GetReportsByExternalId and compared with each report's ExternalId. For
        /// example, with reports 5 (Draft) and 7 (not Draft), expenses on report 7 are dropped.
        /// When no expense has a report, the list is returned without a lookup.
        /// </summary>
        IEnumerable<Expense> GetReconciliableExpensesInAllowedState(IEnumerable<Expense> reconcilableExpenses)
        {
            var reportIdList = reconcilableExpenses.Where(e => e.ReportId.HasValue).Select(x => x.ReportId.Value).ToList();

            if (reportIdList.Any())
            {
                var reportsInDraftStateIds = _reportManager.GetReportsByExternalId(reportIdList).Where(r => r.State == ReportStateEnum.Draft).Select(r => r.ExternalId).ToList();

                reconcilableExpenses = reconcilableExpenses.Where(x => !x.ReportId.HasValue || reportsInDraftStateIds.Contains(x.ReportId.Value));
            }

            return reconcilableExpenses.ToList();
        }

        /// <summary>
        /// Sets the reconciled flag and the Conciliated or NotConciliated state on every stored
        /// record whose ExternalId is in the list, writing each one without sync. When
        /// unreconciling, that movement's link rows are deleted as well. Returns the first matching
        /// record, or null when none matched.
        /// </summary>
        public Expense UpdateBankMovementsReconciliationState(IEnumerable<string> bankMovementsExternalIds, bool isReconciled)
        {
            var bankMovements = _expenseRepository.Select(x => bankMovementsExternalIds.Contains(x.ExternalId));

            foreach (var bankMovement in bankMovements)
            {
                bankMovement.BankMovementConciliated = isReconciled;
                bankMovement.State = isReconciled ? ExpenseStateEnum.Conciliated : ExpenseStateEnum.NotConciliated;

                UpdateExpenseNoSync(bankMovement);

                if (!isReconciled)
                {
                    _expenseBankMovementsRepository.DeleteByBankMovementExternalId(bankMovement.ExternalId);
                }
            }

            if (!bankMovements.Any())
            {
                return null;
            }

            return bankMovements.First();
        }

        /// <summary>
        /// Real-time reconciliation needs a reconcilable payment type plus either an OffLine
        /// conciliation type or ReconciliationV3Enabled on the profile. For example, a reconcilable
        /// type with no conciliation type on a V3 profile returns true for an unreconciled expense.
        /// A null payment type returns false.
        /// </summary>
        public bool ExpenseIsRealTimeReconcilable(PaymentType paymentType, Expense expense)
        {
            var currentProfile = _profileManager.GetActiveProfile();

            if (paymentType != null && paymentType.IsReconcilable)
            {
                if ((paymentType.ConciliationType.HasValue && paymentType.ConciliationType == (int)PaymentType.PaymentTypeConciliationType.OffLine) || currentProfile.ReconciliationV3Enabled)
                {
                    return !expense.IsReconciled;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the local bank movement when it exists. Otherwise, if the network is up, it
        /// downloads the movement with the profile's culture name, adds it without sync and reads
        /// it back so its child data is filled. The result is null when offline and absent locally,
        /// or when the download finds nothing.
        /// </summary>
        public async Task<Expense> DownloadAndSaveBankMovement(string externalId)
        {
            Expense bankMovementDownloaded = null;

            var bankMovement = GetExpenseByExternalId(externalId);

            if (bankMovement == null)
            {
                if (_connectivityManager.IsNetworkAvailable)
                {
                    bankMovementDownloaded = await _expenseService.GetBankMovementByExternalId<Expense>(externalId, _profileManager?.GetCultureInfo().Name);

                    if (bankMovementDownloaded != null)
                    {
                        AddExpenseNoSync(bankMovementDownloaded);
                    }

                    bankMovementDownloaded = GetExpenseByExternalId(externalId);
                }
            }

            return bankMovement ?? bankMovementDownloaded;
        }

        /// <summary>
        /// Refreshes only the bank-movement link list of an expense that already exists locally,
        /// then returns the local copy. A downloaded expense with no local record is not added, so
        /// the result in that case is null.
        /// </summary>
        public async Task<Expense> DownloadAndSaveExpense(string externalId)
        {
            if (_connectivityManager.IsNetworkAvailable)
            {
                var expenseDownloaded = await _expenseService.GetExpenseByExternalId<Expense>(externalId);
                if (expenseDownloaded != null)
                {
                    var realExpense = GetExpenseByExternalId(expenseDownloaded.ExternalId);
                    if (realExpense != null)
                    {
                        realExpense.ConciliatedWithBankMovementsExternalIds = expenseDownloaded.ConciliatedWithBankMovementsExternalIds;
                        UpdateExpenseNoSync(realExpense);
                    }
                }
            }

            return GetExpenseByExternalId(externalId);
        }

        /// <summary>
        /// Loads the per-diem header for the expense and, when it exists, its items by the same
        /// ExternalId. Returns null when there is no header.
        /// </summary>
        public PerDiemExpense GetPerDiemExpenseByExternalId(string externalId)
        {
            var perDiemExpense = _perDiemExpenseRepository.FirstOrDefault(i => i.ExpenseExternalId == externalId);

            if (perDiemExpense != null)
            {
                perDiemExpense.Items = _perDiemItemRepository.Select(i => i.ExpenseExternalId == externalId);
            }

            return perDiemExpense;
        }

        /// <summary>
        /// Replace pattern for per-diem data. The old header and items for the ExternalId are
        /// deleted, the header is stamped and added, and then the items are stamped and added.
        /// Nothing is written or deleted when PerDiem is null.
        /// </summary>
        public void SavePerDiemExpense(Expense expense)
        {
            if (expense.PerDiem != null)
            {
                DeletePerDiemExpenseByExpenseExternalId(expense.ExternalId);

                expense.PerDiem.ExpenseExternalId = expense.ExternalId;

                _perDiemExpenseRepository.Add(expense.PerDiem);

                SavePerDiemItems(expense.PerDiem);
            }
        }

        public void DeletePerDiemExpenseByExpenseExternalId(string expenseExternalId)
        {
            _perDiemExpenseRepository.DeleteByExpenseExternalId(expenseExternalId);
            _perDiemItemRepository.DeleteByExpenseExternalId(expenseExternalId);
        }

        /// <summary>
        /// Items must not be null, because the foreach would throw. Each item takes the header's
        /// ExpenseExternalId so it can be found by GetPerDiemExpenseByExternalId.
        /// </summary>
        void SavePerDiemItems(PerDiemExpense perDiemExpense)
        {
            foreach (var value in perDiemExpense.Items)
            {
                value.ExpenseExternalId = perDiemExpense.ExpenseExternalId;
            }

            _perDiemItemRepository.Add(perDiemExpense.Items);
        }

        /// <summary>
        /// Only expenses whose ExpenseTypeId is PerDiem get data. The filtered list is materialised
        /// before the loop assigns PerDiem on each one.
        /// </summary>
        public void LoadPerDiem(IEnumerable<Galdetec.App.Data.Entities.Expense> expenses)
        {
            foreach (var expense in expenses.Where(x => x.ExpenseTypeId == (int)SummarizedExpense.ExpenseTypeEnum.PerDiem).ToList())
            {
                expense.PerDiem = _mapper.Map<PerDiemExpense, Galdetec.App.Data.Entities.PerDiemExpense>(GetPerDiemExpenseByExternalId(expense.ExternalId));
            }
        }

        /// <summary>
        /// Maps the entity to the DTO form and updates the header and items in place. Unlike
        /// SavePerDiemExpense, no rows are deleted or added.
        /// </summary>
        public void UpdatePerDiemExpense(Galdetec.App.Data.Entities.PerDiemExpense perDiem)
        {
            var perDiemDTO = _mapper.Map<Galdetec.App.Data.Entities.PerDiemExpense, Galdetec.App.DTO.PerDiemExpense>(perDiem);

            _perDiemExpenseRepository.Update(perDiemDTO);
            _perDiemItemRepository.Update(perDiemDTO.Items);
        }

        public void SaveExpenseBankMovements(Galdetec.App.Data.Entities.Expense expense)
        {
            var expenseDTO = _mapper.Map<Galdetec.App.Data.Entities.Expense, Galdetec.App.DTO.Expense>(expense);

            SaveExpenseBankMovements(expenseDTO);
        }

        /// <summary>
        /// Replace pattern for link rows. Without an active profile it returns before deleting
        /// anything. Otherwise the expense's rows are deleted and one row is added per id in
        /// ConciliatedWithBankMovementsExternalIds, which must not be null. An empty list leaves
        /// the expense with no links.
        /// </summary>
        public void SaveExpenseBankMovements(Expense expense)
        {
            var profile = _profileManager.GetActiveProfile();

            if (profile == null)
            {
                return;
            }

            _expenseBankMovementsRepository.DeleteByExpenseExternalId(expense.ExternalId);

            foreach (var bankMovementExternalId in expense.ConciliatedWithBankMovementsExternalIds)
            {
                var expenseBankMovements = new Galdetec.App.DTO.ExpenseBankMovements()
                {
                    IdProfile = profile.IdProfile,
                    BankMovementExternalId = bankMovementExternalId,
                    ExpenseExternalId = expense.ExternalId
                };

                _expenseBankMovementsRepository.Add(expenseBankMovements);
            }
        }

        /// <summary>
        /// Deletes the link rows, using the value from GetActiveUserId as the profile id.
        /// </summary>
        public void DeleteAllExpenseBankMovementsByProfileId()
        {
            var currentIdProfile = _profileManager.GetActiveUserId();

            _expenseBankMovementsRepository.DeleteByProfileId(currentIdProfile);
        }

        public void DeleteExpenseBankMovements(string expenseExternalId)
        {
            _expenseBankMovementsRepository.DeleteByExpenseExternalId(expenseExternalId);
        }

        /// <summary>
        /// Entity form of FillExpenseBankMovements. Unlike that method, it also filters link rows
        /// by the profile id from GetActiveUserId.
        /// </summary>
        public void LoadExpenseBankMovements(IEnumerable<Galdetec.App.Data.Entities.Expense> expenses)
        {
            var profileId = _profileManager.GetActiveUserId();

            foreach (var expense in expenses)
            {
                var expenseExternalId = expense.ExternalId;

                expense.ConciliatedWithBankMovementsExternalIds = _expenseBankMovementsRepository.Select(v => v.ExpenseExternalId == expenseExternalId && v.IdProfile == profileId).Select(v => v.BankMovementExternalId).ToList();
            }
        }

        /// <summary>
        /// Deletes every link row of the expense, the same call as DeleteExpenseBankMovements. The
        /// records' BankMovementConciliated flags are left unchanged.
        /// </summary>
        public void UnreconcileBankMovements(string expenseExternalId)
        {
            _expenseBankMovementsRepository.DeleteByExpenseExternalId(expenseExternalId);
        }
    }
}
