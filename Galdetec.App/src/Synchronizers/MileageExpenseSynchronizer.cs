/*
 * Synchronizes mileage expenses in both directions between the local store and the expense
 * service. Downloaded entries are mapped to local entities and written through the repository, and
 * then dynamic field values, attached images and itineraries are saved for each one. Uploads first
 * load those child collections onto each entity, then send updates, deletes and new entries in
 * that order. Server-computed amounts, provider and report-rule changes are copied back, and
 * success is recorded per entity in a ServerResults. New entries carry a hash in Seed, which the
 * download step uses to turn a returned add into an update of the matching local record.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using DO = Galdetec.App.DTO;
using Galdetec.App.Services;

namespace Galdetec.App.Synchronizers
{
    /// <summary>
    /// Class to synchronize Mileages
    /// </summary>
    [SynchronizatonStrategy("TwoWaySyncStrategy", Group = "expense,impersonation")]
    public class MileageExpenseSynchronizer : BaseEntitySynchronizer<Mileage>
    {
        private readonly IExpenseService _service;
        private readonly IMileageExpenseRepository _repository;
        private readonly IMileageManager _mileageManager;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IImageUploadManager _imageUploadManager;
        private readonly IAttachmentManager _attachmentManager;
        private readonly IProfileManager _profileManager;
        private readonly ISynchronizer _synchronizer;
        private readonly IMileageItineraryRepository _mileageItineraryRepository;
        private readonly IReportManager _reportManager;

        public MileageExpenseSynchronizer(
            IAttachmentManager attachmentManager, 
            IImageUploadManager imageUploadManager,
            IExpenseService service, 
            IMileageExpenseRepository repository, 
            IMileageManager mileageManager,
            IDynamicFieldValueRepository dynamicFieldValueRepository,
            ICurrencyRepository currencyRepository,
            IProfileManager profileManager,
            ISynchronizer synchronizer,
            IMileageItineraryRepository mileageItineraryRepository,
            IReportManager reportManager)
        {
            _service = service;
            _repository = repository;
            _mileageManager = mileageManager;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _currencyRepository = currencyRepository;
            _imageUploadManager = imageUploadManager;
            _attachmentManager = attachmentManager;
            _profileManager = profileManager;
            _synchronizer = synchronizer;
            _mileageItineraryRepository = mileageItineraryRepository;
            _reportManager = reportManager;
        }

        /// <summary>
        /// Keeps the local entity and overwrites only State and Provider with the server's values.
        /// Direction is ignored, so the outcome is the same either way.
        /// </summary>
        public override void ResolveConflict(Mileage local, Mileage remote, SynchronizationDirection direction)
        {
            local.State = remote.State;
            local.Provider = remote.Provider;
        }

        public override void UpdateDatabaseEntities(List<Mileage> adds, List<Mileage> updates)
        {
            // Must run before the repository write. It moves adds that match a local record by
            // Seed into updates, so the repository updates that record instead of inserting a
            // second copy.
            FilterUploadingMileages(adds, updates);

            UpdateDatabaseEntitiesUsingRepository<DO.Mileage>(_repository, ref adds, ref updates);
            
            // Child data is saved after the repository write, from each entity's DO.Mileage
            // mapping. Adds and updates go through the same three steps.
            foreach (var field in adds)
            {
                var mileage = _mapper.Map<Mileage, DO.Mileage>(field);

                _mileageManager.SaveDynamicFieldValues(mileage);

                _attachmentManager.SaveAttachedImages(mileage);

                _mileageManager.SaveMileageItineraries(mileage);
            }

            foreach (var field in updates)
            {
                var mileage = _mapper.Map<Mileage, DO.Mileage>(field);

                _mileageManager.SaveDynamicFieldValues(mileage);

                _attachmentManager.SaveAttachedImages(mileage);

                _mileageManager.SaveMileageItineraries(mileage);
            }
        }

        public override async Task<IEnumerable<Mileage>> GetChangedEntitiesFromServer(System.DateTime timestamp, bool isFirstSync)
        {
            // Unlike a full-list fetch, timestamp and isFirstSync are forwarded here, together
            // with the profile's culture code.
            return (await _service.GetMileageExpense<DO.Mileage>(timestamp, isFirstSync, _profileManager.GetCultureInfoCode())).Select(f => _mapper.Map<DO.Mileage, Mileage>(f));
        }

        public override async Task<ServerResults<Mileage>> UpdateServerEntities(IEnumerable<Mileage> adds, IEnumerable<Mileage> updates, IEnumerable<Mileage> deletes)
        {
            // Child collections are loaded before any request, so each mapping to DO.Mileage below
            // carries dynamic fields, images and itineraries.
            _mileageManager.LoadDynamicFieldValues(updates);
            _mileageManager.LoadDynamicFieldValues(adds);

            _mileageManager.LoadAttachedImages(updates);
            _mileageManager.LoadAttachedImages(adds);

            _mileageManager.LoadMileageItineraries(updates);
            _mileageManager.LoadMileageItineraries(adds);

            var results = new ServerResults<Mileage>();


            foreach (var updated in updates)
            {
                var mileage = updated;
                var result = await _service.PutMileageExpense<DO.PutMileageExpenseResponse>(_mapper.Map<Mileage, DO.Mileage>(mileage));
                // HTTP 203 NonAuthoritativeInformation still counts as success but skips image
                // upload and the copy-back of server values. It is also the only status that can
                // raise the recovered-report toast below.
                if (result.Succeeded)
                {
                    if (result.StatusCode != System.Net.HttpStatusCode.NonAuthoritativeInformation)
                        _imageUploadManager.UploadPendingImages(_mapper.Map<Mileage, DO.Mileage>(mileage));
                    if (result.StatusCode != System.Net.HttpStatusCode.NonAuthoritativeInformation && result.Data != null)
                    {
                        _mileageManager.UploadFavouriteValues(result.Data.NewFavouriteValues);

                        mileage.Ammount = result.Data.Ammount;
                        var currency = _currencyRepository.FirstOrDefault(x => x.Id == result.Data.CurrencyId);
                        // The currency sign is prefixed to the server's formatted amount. For
                        // example, sign "$" and AmmountStr "12.50" give "$12.50", while an unknown
                        // CurrencyId leaves just "12.50".
                        mileage.AmmountStr = $"{currency?.Sign ?? ""}{result.Data.AmmountStr}";
                        mileage.Provider = result.Data.Provider;

                        // The entity is marked removed locally when the server reports that the
                        // expense goes away after report review.
                        if (result.Data.RemoveExpenseAfterExtractReportReview)
                        {
                            mileage.IsRemoved = true;
                        }
                    }
                }

                // When the report rule did not add the expense, payment type, category and report
                // are taken from the rule response, with 0 meaning none. A PaymentTypeId of 0
                // becomes null and 5 stays 5. The user is then told the expense did not meet the
                // rule.
                if (result.Succeeded && result.Data != null && result.Data.ReportRuleResponse != null && !result.Data.ReportRuleResponse.Added)
                {
                    mileage.PaymentTypeId = (result.Data.ReportRuleResponse.PaymentTypeId != 0) ? result.Data.ReportRuleResponse.PaymentTypeId : (int?)null;
                    mileage.CategoryId = (result.Data.ReportRuleResponse.CategoryId != 0) ? result.Data.ReportRuleResponse.CategoryId : (int?)null;
                    mileage.ReportId = (result.Data.ReportRuleResponse.ReportId != 0) ? result.Data.ReportRuleResponse.ReportId : (int?)null;

                    Toast(LiteralsHelper.GetLiteral("ManualExpensePage_ExpenseNotMeetReportRule"));
                }
                 if ((result.StatusCode == System.Net.HttpStatusCode.NonAuthoritativeInformation && result.Data != null && result.Data.CanUpdateInRecoveredReport == false))
                {
                    Toast(LiteralsHelper.GetLiteral("ReportPage_RecoverReport_CallBack"));
                }
                // Each update is recorded with the request's success flag, whether or not data
                // came back.
                results.AddEntity(mileage, result.Succeeded);
            }

            foreach (var deleted in deletes)
            {
                var mileage = deleted;
                // Deletes are addressed by ExternalId, and the service's boolean result is
                // recorded directly.
                var result = await _service.DeleteExpense(mileage.ExternalId);
                results.AddEntity(mileage, result);
            }

            foreach (var added in adds)
            {
                var mileage = added;
                // The old ExternalId is cleared before posting and restored in the else branch on
                // failure, so a failed post leaves the entity's ExternalId as it was.
                string cachedExternalId = CacheAndRemovePreviousExternalId(mileage);

                // Seed is set before mapping, so the posted copy carries it, and a later download
                // with the same Seed can be matched to this record by FilterUploadingMileages.
                mileage.Seed = EntityExtensions.GetUniqueHash(mileage);
                var result = await _service.PostMileageExpense<DO.PostMileageExpenseResponse>(_mapper.Map<Mileage, DO.Mileage>(mileage));
                // A post counts as succeeded only when the server also returns a non-blank
                // ExternalId. A success status without one is treated as a failure.
                var succeeded = result.Succeeded && result.Data != null && !string.IsNullOrWhiteSpace(result.Data.ExternalId);
                if (succeeded)
                {
                    // Child rows are relinked to the new ExternalId and saved through their
                    // repositories before the entity itself takes it.
                    ReconcileDynamicFieldValueExternalIds(mileage, result.Data.ExternalId);
                    ReconcileMileageItineraryExternalIds(mileage, result.Data.ExternalId);

                    mileage.ExternalId = result.Data.ExternalId;
                    mileage.Ammount = result.Data.Ammount;
                    var currency = _currencyRepository.FirstOrDefault(x => x.Id == result.Data.CurrencyId);
                    mileage.AmmountStr = $"{currency?.Sign ?? ""}{result.Data.AmmountStr}";
                    mileage.Provider = result.Data.Provider;
                 
                    // Mapped after ExternalId is assigned, so the image upload sees the server's
                    // identifier.
                    _imageUploadManager.UploadPendingImages(_mapper.Map<Mileage, DO.Mileage>(mileage));
                    _mileageManager.UploadFavouriteValues(result.Data.NewFavouriteValues);
                   
                    if (result.Succeeded && result.Data != null && result.Data.ReportRuleResponse != null && !result.Data.ReportRuleResponse.Added)
                    {
                        mileage.PaymentTypeId = (result.Data.ReportRuleResponse.PaymentTypeId != 0) ? result.Data.ReportRuleResponse.PaymentTypeId : (int?)null;
                        mileage.CategoryId = (result.Data.ReportRuleResponse.CategoryId != 0) ? result.Data.ReportRuleResponse.CategoryId : (int?)null;
                        mileage.ReportId = (result.Data.ReportRuleResponse.ReportId != 0) ? result.Data.ReportRuleResponse.ReportId : (int?)null;

                        Toast(LiteralsHelper.GetLiteral("ManualExpensePage_ExpenseNotMeetReportRule"));
                    }
                }
                else
                {
                    mileage.ExternalId = cachedExternalId;
                }

                results.AddEntity(mileage, succeeded);
            }

            return results;
        }

        /// <summary>
        /// Returns the current ExternalId and sets it to null on the entity. The caller keeps the
        /// value so it can restore it.
        /// </summary>
        private string CacheAndRemovePreviousExternalId(Mileage mileage)
        {
            var cachedExternalId = mileage.ExternalId;
            mileage.ExternalId = null;
            return cachedExternalId;
        }

        /// <summary>
        /// Stamps the new ExternalId on every dynamic field value of the mileage and updates each
        /// row. An empty collection changes nothing.
        /// </summary>
        private void ReconcileDynamicFieldValueExternalIds(Mileage mileage, string externalId)
        {
            foreach (var field in mileage.DynamicFieldValues)
            {
                field.ExternalId = externalId;
                _dynamicFieldValueRepository.Update(_mapper.Map<DynamicFieldValue, DO.DynamicFieldValue>(field));
            }
        }

        /// <summary>
        /// Same as for dynamic field values, except that itineraries store the parent's identifier
        /// in MileageExternalId.
        /// </summary>
        private void ReconcileMileageItineraryExternalIds(Mileage mileage, string externalId)
        {
            foreach (var field in mileage.MileageItinerary)
            {
                field.MileageExternalId = externalId;
                _mileageItineraryRepository.Update(_mapper.Map<MileageItinerary, DO.MileageItinerary>(field));
            }
        }

        private void FilterUploadingMileages(List<Mileage> adds, List<Mileage> updates)
        {
            // Candidates are adds with both a Seed and an ExternalId. ToList takes a copy, so
            // removing from adds inside the loop does not disturb the enumeration.
            var uploadingMileages = adds.Where(e => !string.IsNullOrEmpty(e.Seed) && !string.IsNullOrEmpty(e.ExternalId)).ToList();
            foreach (var addMileage in uploadingMileages)
            {
                if (!string.IsNullOrEmpty(addMileage.Seed))
                {
                    var updateMileage = _mileageManager.GetMileage(addMileage.Seed);
                    // A local record found by Seed and not flagged IsToReview is merged: the add
                    // takes its Id and moves to updates. With no match, or with a record under
                    // review, the entity stays an add.
                    if (updateMileage != null && !updateMileage.IsToReview)
                    {
                        addMileage.Id = updateMileage.Id;
                        adds.Remove(addMileage);
                        updates.Add(addMileage);
                        System.Diagnostics.Debug.WriteLine($"The Expense Seed:'{addMileage.Seed}' is updated instead of being added because it was in uploading state!");
                    }
                }
            }
        }
    }
}
