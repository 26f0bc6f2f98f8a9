/*
 * Manages mileage expenses for a profile: it filters them by report and review state, loads their
 * related data, saves them inside a synchronizer transaction that is committed for upload, and
 * soft-deletes them. Related rows such as dynamic field values and itineraries are linked by
 * ExternalId, while attachments and alerts are linked by the numeric Id. The Load methods fill
 * data-layer entities with their related rows, mapped with AutoMapper.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Managers
{
    public class MileageManager : IMileageManager
    {
        private readonly ISynchronizer _synchronizer;
        private readonly IMileageExpenseRepository _mileageRepository;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IExpenseDynamicFieldRepository _expenseDynamicFieldRepository;
        private readonly IAttachmentManager _attachmentManager;
        private readonly IAlertRepository _alertRepository;
        private readonly IProfileManager _profileManager;
        private readonly IMileageItineraryRepository _mileageItineraryRepository;
        private readonly IMapper _mapper;

        public MileageManager(ISynchronizer synchronizer,
                            IMileageExpenseRepository mileageRepository,
                            IDynamicFieldValueRepository dynamicFieldValueRepository,
                            IExpenseDynamicFieldRepository expenseDynamicFieldRepository,
                            IAttachmentManager attachmentManager,
                            IAlertRepository alertRepository,
                            IProfileManager profileManager,
                            IMileageItineraryRepository mileageItineraryRepository,
                            IMapper mapper)
        {
            _synchronizer = synchronizer;
            _mileageRepository = mileageRepository;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _expenseDynamicFieldRepository = expenseDynamicFieldRepository;
            _attachmentManager = attachmentManager;
            _alertRepository = alertRepository;
            _profileManager = profileManager;
            _mileageItineraryRepository = mileageItineraryRepository;
            _mapper = mapper;
        }

        /// <summary>
        /// "Saved" means the mileage belongs to no report and is not marked for review.
        /// Soft-deleted records are already excluded by GetMileages.
        /// </summary>
        public IEnumerable<Mileage> GetSavedMileagesCurrentUser(int profileId)
        {
            return GetMileages(profileId).Where(i => !i.ReportId.HasValue && !i.IsToReview);
        }

        public IEnumerable<Mileage> GetReportMileagesCurrentUser(int profileId, int reportId)
        {
            return GetMileages(profileId).Where(i => i.ReportId == reportId && !i.IsToReview);
        }

        /// <summary>
        /// This is the only query that keeps IsToReview records, limited to the given report.
        /// </summary>
        public IEnumerable<Mileage> GetReportToReviewMileages(int profileId, int reportId)
        {
            return GetMileages(profileId).Where(i => i.ReportId == reportId && i.IsToReview);
        }

        /// <summary>
        /// Every public query starts here, so soft-deleted records (IsRemoved) never show up in any
        /// listing.
        /// </summary>
        private IEnumerable<Mileage> GetMileages(int profileId)
        {
            return _mileageRepository
                   .Select(x => x.IdProfile == profileId && !x.IsRemoved);
        }

        /// <summary>
        /// Narrows the saved mileages to those in the Ready state.
        /// </summary>
        public IEnumerable<Mileage> GetMileageReadyWithoutReport(int profileId)
        {
            return GetSavedMileagesCurrentUser(profileId)
                .Where(x => x.State == ExpenseStateEnum.Ready);
        }

        /// <summary>
        /// Enriches the record in place. Dynamic values and itineraries are matched on ExternalId,
        /// attachments on Id with the mileage entity type, and alert descriptions are loaded only
        /// when HasAlerts is set. If no record matches, null is returned.
        /// </summary>
        public Mileage GetMileage(int id)
        {
            var mileage = _mileageRepository.FirstOrDefault(e => e.Id == id);

            if (mileage != null)
            {
                mileage.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == mileage.ExternalId);
                mileage.AttachedImages = _attachmentManager.GetAttachedImages(id, (int)EntityTypeEnum.Mileage);
                mileage.MileageItinerary = _mileageItineraryRepository.Select(i => i.MileageExternalId == mileage.ExternalId);

                if (mileage.HasAlerts)
                {
                    var alerts = _alertRepository.Select(i => i.ExpenseId == mileage.Id);
                    var arrayAlert = alerts.Select(i => i.Description).ToArray();
                    ((SummarizedExpense)mileage).Alerts = arrayAlert;
                }
            }

            return mileage;
        }

        /// <summary>
        /// Looks the record up by seed. Unlike the id overload, this one does not load
        /// MileageItinerary, so that list keeps whatever the repository returned.
        /// </summary>
        public Mileage GetMileage(string seed)
        {
            var mileage = _mileageRepository.FirstOrDefault(e => e.Seed == seed);
            if (mileage != null)
            {
                mileage.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == mileage.ExternalId);
                mileage.AttachedImages = _attachmentManager.GetAttachedImages(mileage.Id, (int)EntityTypeEnum.Mileage);

                if (mileage.HasAlerts)
                {
                    var alerts = _alertRepository.Select(i => i.ExpenseId == mileage.Id);
                    var arrayAlert = alerts.Select(i => i.Description).ToArray();
                    ((SummarizedExpense)mileage).Alerts = arrayAlert;
                }
            }

            return mileage;
        }

        /// <summary>
        /// Everything happens inside one transaction that is committed for upload at the end. The
        /// temporary ExternalId must be set before Add or Update, because the dynamic field values
        /// and itineraries saved afterwards are keyed by mileageResult's ExternalId.
        /// </summary>
        public void SaveMileage(Mileage mileage)
        {
            using (var transaction = _synchronizer.CreateTransactionContext())
            {
                // Manual expenses' eid are temporary until the expense expense is syncrhonized with server
                if (string.IsNullOrWhiteSpace(mileage.ExternalId))
                {
                    mileage.ExternalId = GetTemporalExtenalId();
                }

                Mileage mileageResult;

                // An Id of 0 marks a new record. After Add, images that have no owner yet are
                // linked to the newly assigned Id.
                if (mileage.Id == 0)
                {
                    mileageResult = _mileageRepository.Add(mileage);
                    _attachmentManager.RelateUnassignedImagesToEntity(mileageResult.Id);
                }
                else
                {
                    // Moves an existing record out of the Creating state to Ready when it is saved
                    // again.
                    if (mileage.State == ExpenseStateEnum.Creating)
                    {
                        mileage.State = ExpenseStateEnum.Ready;
                    }

                    mileageResult = _mileageRepository.Update(mileage);
                }

                SaveDynamicFieldValues(mileageResult);
                SaveMileageItineraries(mileageResult);
                _attachmentManager.SaveAttachedImages(mileageResult);
                _attachmentManager.AssignImages(mileageResult.Id);

                transaction.Commit<Data.Entities.Mileage>(SynchronizationDirection.Upload);
            }
        }

        /// <summary>
        /// Removes the dynamic field values and attachments, but keeps the mileage row with
        /// IsRemoved set so that GetMileages filters it out. A null argument does nothing.
        /// </summary>
        public void DeleteMileage(Mileage mileage)
        {
            if (mileage != null)
            {
                _dynamicFieldValueRepository.DeleteByExternalId(mileage.ExternalId);
                _attachmentManager.RemoveAttachedImages(mileage.Id, (int)EntityTypeEnum.Mileage);
                mileage.IsRemoved = true;

                _mileageRepository.Update(mileage);
            }
        }

        /// <summary>
        /// Replaces all values: the stored values for the ExternalId are deleted, then every value
        /// is stamped with the expense's ExternalId and added again.
        /// </summary>
        public void SaveDynamicFieldValues(SummarizedExpense expense)
        {
            _dynamicFieldValueRepository.DeleteByExternalId(expense.ExternalId);

            foreach (var value in expense.DynamicFieldValues)
            {
                value.ExternalId = expense.ExternalId;
            }

            _dynamicFieldValueRepository.Add(expense.DynamicFieldValues);
        }

        /// <summary>
        /// Returns a new GUID string, for example 36 characters in the 8-4-4-4-12 form, which
        /// stands in until the server assigns a real id.
        /// </summary>
        private string GetTemporalExtenalId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Does nothing without an active profile. A field is updated only when it belongs to the
        /// active profile and its default value actually differs, so unchanged favourites cause no
        /// repository writes.
        /// </summary>
        public void UploadFavouriteValues(IEnumerable<FavouriteValue> newFavouriteValues)
        {
            var currentProfile = _profileManager.GetActiveProfile();
            if (currentProfile == null)
            {
                return;
            }

            foreach (var favouriteValueApiModel in newFavouriteValues)
            {
                var expenseDynamicFieldToUpdate = _expenseDynamicFieldRepository.FirstOrDefault(x =>
                    x.IdProfile == currentProfile.IdProfile && x.Id == favouriteValueApiModel.DynamicFieldId);
                if (expenseDynamicFieldToUpdate != null && expenseDynamicFieldToUpdate.DefaultValue != favouriteValueApiModel.DefaultValue)
                {
                    expenseDynamicFieldToUpdate.DefaultValue = favouriteValueApiModel.DefaultValue;
                    _expenseDynamicFieldRepository.Update(expenseDynamicFieldToUpdate);
                }
            }
        }

        /// <summary>
        /// Uses the same delete-then-add pattern as the dynamic fields. When MileageItinerary is
        /// null, the stored itineraries are still deleted and none are added.
        /// </summary>
        public void SaveMileageItineraries(Mileage mileage)
        {
            _mileageItineraryRepository.DeleteByExternalId(mileage.ExternalId);

            if (mileage.MileageItinerary != null)
            {
                foreach (var value in mileage.MileageItinerary)
                {
                    value.MileageExternalId = mileage.ExternalId;
                }
                _mileageItineraryRepository.Add(mileage.MileageItinerary);
            }
        }

        /// <summary>
        /// Loads each entity's itineraries by ExternalId and maps them from DTOs to data entities,
        /// replacing any list the entity already had.
        /// </summary>
        public void LoadMileageItineraries(IEnumerable<Data.Entities.Mileage> mileages)
        {
            foreach (var mileage in mileages)
            {
                mileage.MileageItinerary = _mileageItineraryRepository
                                                  .Select(v => v.MileageExternalId == mileage.ExternalId)
                                                  .Select(v => _mapper.Map<DTO.MileageItinerary, Data.Entities.MileageItinerary>(v))
                                                  .ToList();
            }
        }

        /// <summary>
        /// After mapping, each value gets its Type from its field definition through
        /// SetDynamicFieldValueType.
        /// </summary>
        public void LoadDynamicFieldValues(IEnumerable<Data.Entities.SummarizedExpense> mileages)
        {
            foreach (var mileage in mileages)
            {
                mileage.DynamicFieldValues = _dynamicFieldValueRepository.Select(v => v.ExternalId == mileage.ExternalId)
                                                                         .Select(v => _mapper.Map<Data.Entities.DynamicFieldValue>(v))
                                                                         .Select(SetDynamicFieldValueType)
                                                                         .ToList();
            }
        }

        /// <summary>
        /// Only attachments stored with the mileage entity type are loaded.
        /// </summary>
        public void LoadAttachedImages(IEnumerable<Data.Entities.Mileage> mileages)
        {
            foreach (var mileage in mileages)
            {
                // The attachment DTOs are mapped to data entities and replace the entity's current
                // list.
                mileage.AttachedImages = _attachmentManager.GetAttachedImages(mileage.Id, (int)EntityTypeEnum.Mileage)
                                                           .Select(i => _mapper.Map<Data.Entities.AttachedImage>(i))
                                                           .ToList();
            }
        }

        /// <summary>
        /// Looks up the field definition by id alone, with no profile filter. If no definition
        /// matches, the value's Type is left unchanged.
        /// </summary>
        private Data.Entities.DynamicFieldValue SetDynamicFieldValueType(Data.Entities.DynamicFieldValue dynamicFieldValue)
        {
            var expenseDynamicField = _expenseDynamicFieldRepository.FirstOrDefault(x => x.Id == dynamicFieldValue.DynamicFieldId);
            if (expenseDynamicField != null)
            {
                dynamicFieldValue.Type = expenseDynamicField.Type;
            }

            return dynamicFieldValue;
        }
    }
}
