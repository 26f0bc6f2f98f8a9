/*
 * Stores and reads custom field definitions for expenses, reports and advances, scoped by profile
 * and, for expense and report reads, by user. Reads filter the type-specific repository and then
 * drop nested-type fields when the active profile has nested fields turned off. Each add or update
 * first writes the type-specific row and then the general field row. It then replaces dependent
 * data by deleting and re-inserting it, keyed on the field's Id: category links (expense fields
 * only), records through IDynamicFieldRecordManager, and the nested root configuration with its
 * items to show. DTOs are mapped to entity types with AutoMapper before categories and records are
 * reconciled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using AutoMapper;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;

namespace Galdetec.App.Managers
{
    public class DynamicFieldManager : IDynamicFieldManager
    {
        /// <summary>
        /// Category id meaning the field applies to every category: ReconcileCategories stores the
        /// same value 0 for an expense field with no categories, and GetDynamicFieldsByCategory
        /// returns those links alongside the requested category.
        /// </summary>
        private const int ALL_CATEGORIES_ID = 0;

        private readonly IDynamicFieldRepository _dynamicFieldRepository;
        private readonly IReportDynamicFieldRepository _reportDynamicFieldRepository;
        private readonly IExpenseDynamicFieldRepository _expenseDynamicFieldRepository;
        private readonly IAdvanceDynamicFieldRepository _advanceDynamicFieldRepository;
        private readonly IDynamicFieldCategoryRepository _dynamicFieldCategoryRepository;
        private readonly INestedCustomFieldConfigurationRepository _nestedCustomFieldConfigurationRepository;
        private readonly INestedCustomFieldItemToShowRepository _nestedCustomFieldItemToShowRepository;
        private readonly IDynamicFieldService _dynamicFieldService;
        private readonly IProfileManager _profileManager;
        private readonly IDynamicFieldRecordManager _dynamicFieldRecordManager;
        private readonly IMapper _mapper;

        public DynamicFieldManager(
            IExpenseDynamicFieldRepository expenseDynamicFieldrepository,
            IReportDynamicFieldRepository reportDynamicFieldrepository,
            IDynamicFieldCategoryRepository dynamicFieldCategoryRepository,
            IDynamicFieldRepository dynamicFieldRepository,
            IAdvanceDynamicFieldRepository advanceDynamicFieldRepository,
            INestedCustomFieldConfigurationRepository nestedCustomFieldConfigurationRepository,
            INestedCustomFieldItemToShowRepository nestedCustomFieldItemToShowRepository,
            IDynamicFieldService dynamicFieldService,
            IProfileManager profileManager,
            IDynamicFieldRecordManager dynamicFieldRecordManager,
            IMapper mapper
        )
        {
            _dynamicFieldRepository = dynamicFieldRepository;
            _expenseDynamicFieldRepository = expenseDynamicFieldrepository;
            _reportDynamicFieldRepository = reportDynamicFieldrepository;
            _advanceDynamicFieldRepository = advanceDynamicFieldRepository;
            _dynamicFieldCategoryRepository = dynamicFieldCategoryRepository;
            _nestedCustomFieldConfigurationRepository = nestedCustomFieldConfigurationRepository;
            _nestedCustomFieldItemToShowRepository = nestedCustomFieldItemToShowRepository;
            _dynamicFieldService = dynamicFieldService;
            _profileManager = profileManager;
            _dynamicFieldRecordManager = dynamicFieldRecordManager;
            _mapper = mapper;
        }

        public IEnumerable<DynamicFieldCategory> GetDynamicFieldsByCategory(int profileId, int categoryId)
        {
            // Example: profileId 5 and categoryId 12 return profile 5's links for category 12 plus
            // its links for category 0, so fields linked to all categories always appear.
            return _dynamicFieldCategoryRepository.Select(
                c => c.ProfileId == profileId && (c.CategoryId == categoryId || c.CategoryId == ALL_CATEGORIES_ID)
            );
        }

        public IEnumerable<DynamicField> GetExpenseDynamicFieldsByDynamicFieldId(
            int profileId, int userId, IEnumerable<int> dynamicFieldIds
        )
        {
            // A field is kept only if it matches the profile, the user and an Id in
            // dynamicFieldIds, so an empty id list gives an empty result.
            var fields = _expenseDynamicFieldRepository.Select(
                i => i.IdProfile == profileId && i.UserId == userId && dynamicFieldIds.Contains(i.Id)
            );

            return DiscardNestedFields(fields);
        }

        public IEnumerable<DynamicField> GetReportDynamicFields(int profileId, int userId)
        {
            // Rows must also carry the Report entity type, so other entity types in this
            // repository are excluded even for the same profile and user.
            var fields = _reportDynamicFieldRepository.Select(
                i => i.IdProfile == profileId && i.UserId == userId && i.EntityType == DynamicFieldEntityTypeEnum.Report
            );
            return DiscardNestedFields(fields);
        }

        /// <summary>
        /// Gets the advance dynamic fields.
        /// </summary>
        /// <returns>The advance dynamic fields.</returns>
        public IEnumerable<DynamicField> GetAdvanceDynamicFields(int profileId)
        {
            // Unlike expense and report reads, advance fields are filtered by profile only, with
            // no user condition.
            var dynamicFields = _advanceDynamicFieldRepository.Select(
                i => i.IdProfile == profileId
            );
            return DiscardNestedFields(dynamicFields);
        }

        /// <summary>
        /// Gets the advance dynamic fields by specification.
        /// </summary>
        /// <returns>The advance dynamic fields.</returns>
        /// <param name="specification">Specification.</param>
        public IEnumerable<DynamicField> GetAdvanceDynamicFieldsBy(System.Func<Data.Entities.DynamicField, bool> specification)
        {
            // The caller's predicate runs directly on the entity rows; no profile or user
            // condition is added here, only the nested-field filter afterwards.
            var dynamicFields = _advanceDynamicFieldRepository.Select(specification);
            return DiscardNestedFields(dynamicFields);
        }

        public DynamicField GetDynamicField(int profileId, int id)
        {
            // Reads from the general field repository, returns null when no row matches, and skips
            // the nested-field filter that the list reads apply.
            return _dynamicFieldRepository.FirstOrDefault(
                i => i.IdProfile == profileId && i.Id == id
            );
        }

        public NestedCustomFieldRootConfiguration GetNestedRootElementConfig(int profileId, int nestedCustomFieldId)
        {
            // Returns null when the nested field has no root configuration saved for this profile.
            return _nestedCustomFieldConfigurationRepository
                .FirstOrDefault(i => i.NestedCustomFieldId == nestedCustomFieldId && i.ProfileId == profileId);
        }

        public async Task<NestedCustomFieldNextChild> GetNextNodeInfoFromApi(
            int selectedValueId,
            int nestedCustomFieldId,
            int currentNodeId
        )
        {
            // Passes the selected value, the nested field and the current node through unchanged
            // and returns the deserialized child info from the service.
            return await this._dynamicFieldService.GetNextNodeInfoFromApi<NestedCustomFieldNextChild>(
                selectedValueId,
                nestedCustomFieldId,
                currentNodeId
            );
        }

        public void AddExpenseDynamicField(ExpenseDynamicField expenseDynamicField, int profileId)
        {
            // The type-specific row is written before the general row, and the later steps all use
            // expenseDynamicField.Id, so the Id must be valid by the time those steps run.
            _expenseDynamicFieldRepository.Add(expenseDynamicField);

            AddDynamicField(expenseDynamicField, profileId);

            // Categories are reconciled on the mapped entity, which carries the category ids; only
            // expense fields get category links.
            ReconcileCategories(_mapper.Map<ExpenseDynamicField, Data.Entities.ExpenseDynamicField>(expenseDynamicField), profileId);

            // The mapped records fully replace the field's stored records, because
            // ReconcileRecords deletes the existing ones first.
            _dynamicFieldRecordManager.ReconcileRecords(
                _mapper.Map<IEnumerable<DynamicFieldRecord>, IEnumerable<Data.Entities.DynamicFieldRecord>>(expenseDynamicField.Records),
                expenseDynamicField.Id,
                profileId
            );

            this.SaveNestedCustomFieldConfiguration(expenseDynamicField, profileId);
        }

        public void AddReportDynamicField(ReportDynamicField reportDynamicField, int profileId)
        {
            // Report fields follow the expense add path without the category step.
            _reportDynamicFieldRepository.Add(reportDynamicField);

            AddDynamicField(reportDynamicField, profileId);

            _dynamicFieldRecordManager.ReconcileRecords(
                _mapper.Map<IEnumerable<DynamicFieldRecord>, IEnumerable<Data.Entities.DynamicFieldRecord>>(reportDynamicField.Records),
                reportDynamicField.Id,
                profileId
            );
            this.SaveNestedCustomFieldConfiguration(reportDynamicField, profileId);
        }

        /// <summary>
        /// Adds the advance dynamic field.
        /// </summary>
        /// <param name="advanceDynamicField">Advance dynamic field.</param>
        public void AddAdvanceDynamicField(AdvanceDynamicField advanceDynamicField, int profileId)
        {
            // Advance fields follow the same path as report fields: type-specific row, general
            // row, records, then nested configuration, with no category links.
            _advanceDynamicFieldRepository.Add(advanceDynamicField);

            AddDynamicField(advanceDynamicField, profileId);

            _dynamicFieldRecordManager.ReconcileRecords(
                _mapper.Map<IEnumerable<DynamicFieldRecord>, 
                IEnumerable<Data.Entities.DynamicFieldRecord>>(advanceDynamicField.Records),
                advanceDynamicField.Id,
                profileId
            );
            this.SaveNestedCustomFieldConfiguration(advanceDynamicField, profileId);
        }

        public void UpdateExpenseDynamicField(ExpenseDynamicField expenseDynamicField, int profileId)
        {
            // Updates change only the type-specific write; the general row still goes through the
            // same AddItem call used when adding.
            _expenseDynamicFieldRepository.Update(expenseDynamicField);

            AddDynamicField(expenseDynamicField, profileId);

            ReconcileCategories(_mapper.Map<ExpenseDynamicField, Data.Entities.ExpenseDynamicField>(expenseDynamicField), profileId);

            _dynamicFieldRecordManager.ReconcileRecords(
                _mapper.Map<IEnumerable<DynamicFieldRecord>, IEnumerable<Data.Entities.DynamicFieldRecord>>(expenseDynamicField.Records),
                expenseDynamicField.Id,
                profileId
            );
            this.SaveNestedCustomFieldConfiguration(expenseDynamicField, profileId);
        }

        public void UpdateReportDynamicField(ReportDynamicField reportDynamicField, int profileId)
        {
            _reportDynamicFieldRepository.Update(reportDynamicField);

            // As on add, records and nested configuration are rebuilt from the incoming DTO rather
            // than merged with the stored ones.
            AddDynamicField(reportDynamicField, profileId);

            _dynamicFieldRecordManager.ReconcileRecords(
                _mapper.Map<IEnumerable<DynamicFieldRecord>, IEnumerable<Data.Entities.DynamicFieldRecord>>(reportDynamicField.Records),
                reportDynamicField.Id,
                profileId
            );
            this.SaveNestedCustomFieldConfiguration(reportDynamicField, profileId);
        }

        /// <summary>
        /// Edits the advance dynamic field.
        /// </summary>
        /// <param name="advanceDynamicField">Advance dynamic field.</param>
        public void UpdateAdvanceDynamicField(AdvanceDynamicField advanceDynamicField, int profileId)
        {
            _advanceDynamicFieldRepository.Update(advanceDynamicField);

            AddDynamicField(advanceDynamicField, profileId);

            _dynamicFieldRecordManager.ReconcileRecords(
                _mapper.Map<IEnumerable<DynamicFieldRecord>, IEnumerable<Data.Entities.DynamicFieldRecord>>(advanceDynamicField.Records),
                advanceDynamicField.Id,
                profileId
            );
            this.SaveNestedCustomFieldConfiguration(advanceDynamicField, profileId);
        }

        /// <summary>
        /// Removes the user's rows from the general, expense and report field repositories only;
        /// advance rows, category links, records and nested configuration are left untouched by
        /// this method.
        /// </summary>
        public void DeleteDynamicField(int userId)
        {
            _dynamicFieldRepository.DeleteByUserId(userId);
            _expenseDynamicFieldRepository.DeleteByUserId(userId);
            _reportDynamicFieldRepository.DeleteByUserId(userId);
        }

        private void AddDynamicField(DynamicField dtoField, int profileId)
        {
            _dynamicFieldRepository.AddItem(dtoField, profileId);
        }

        /// <summary>
        /// Replaces the field's category links for the profile: all existing links are deleted, and
        /// then one link is added per category id. Example: Categories [3, 7] gives two rows. Null
        /// or empty Categories gives a single row with category 0, which makes the field apply to
        /// all categories. Duplicate ids produce duplicate rows.
        /// </summary>
        private void ReconcileCategories(Data.Entities.ExpenseDynamicField entityField, int profileId)
        {
            _dynamicFieldCategoryRepository.DeleteByDynamicField(entityField.Id, profileId);

            if (entityField.Categories != null && entityField.Categories.Any())
            {
                foreach (int categoryId in entityField.Categories)
                {
                    _dynamicFieldCategoryRepository.Add(new DynamicFieldCategory
                    {
                        DynamicFieldId = entityField.Id,
                        CategoryId = categoryId,
                        ProfileId = profileId
                    });
                }
            }
            else
            {
                _dynamicFieldCategoryRepository.Add(new DynamicFieldCategory
                {
                    DynamicFieldId = entityField.Id,
                    CategoryId = 0,
                    ProfileId = profileId
                });
            }
        }

        /// <summary>
        /// Acts only on nested-type fields. The stored root configuration for the field's Id is
        /// always deleted first. When the incoming configuration is null, nothing is re-added, so
        /// the field ends up with no configuration.
        /// </summary>
        private void SaveNestedCustomFieldConfiguration(
            DynamicField dynamicField, int profileId
        )
        {
            if (dynamicField.Type == DynamicFieldTypeEnum.NestedCustomField)
            {
                this._nestedCustomFieldConfigurationRepository.DeleteByNestedCustomFieldId(dynamicField.Id, profileId);

                var nestedCustomFieldRootConfiguration = dynamicField.NestedCustomFieldRootConfiguration;

                if (nestedCustomFieldRootConfiguration != null)
                {
                    // ProfileId comes from the argument and not from the incoming configuration;
                    // NestedCustomFieldId is copied from the configuration and not from
                    // dynamicField.Id.
                    var configurationToSave = new NestedCustomFieldRootConfiguration()
                    {
                        ProfileId = profileId,
                        NestedCustomFieldId = nestedCustomFieldRootConfiguration.NestedCustomFieldId,
                        RootCustomFieldId = nestedCustomFieldRootConfiguration.RootCustomFieldId,
                        NodeId = nestedCustomFieldRootConfiguration.NodeId
                    };

                    _nestedCustomFieldConfigurationRepository.Add(configurationToSave);

                    // Items to show are keyed by RootCustomFieldId, so this clears every item
                    // stored for that root in the profile before the new set is written.
                    this._nestedCustomFieldItemToShowRepository.DeleteByNestedCustomFieldId(
                        nestedCustomFieldRootConfiguration.RootCustomFieldId,
                        profileId
                    );

                    // Builds one row per id in ItemsToShow. Example: ItemsToShow [4, 9] gives two
                    // rows sharing the root id and profile. The projection is lazy, so it is
                    // enumerated when Add consumes it.
                    var customFieldItemsToSave = nestedCustomFieldRootConfiguration.ItemsToShow.Select(i =>
                            new NestedCustomFieldItemToShow()
                            {
                                ItemToShowId = i,
                                RootCustomFieldId = nestedCustomFieldRootConfiguration.RootCustomFieldId,
                                ProfileId = profileId
                            }
                    );
                    _nestedCustomFieldItemToShowRepository.Add(customFieldItemsToSave);
                }
            }
        }

        /// <summary>
        /// The switch comes from the active profile returned by IProfileManager, not from the
        /// profileId given to the calling method. The Where is deferred, so the filter runs when
        /// the result is enumerated.
        /// </summary>
        private IEnumerable<DynamicField> DiscardNestedFields(IEnumerable<DynamicField> dynamicFields)
        {
            var profile = this._profileManager.GetActiveProfile();
            if (!profile.NestedFieldsEnabled)
            {
                dynamicFields = dynamicFields
                    .Where(i => i.Type != DynamicFieldTypeEnum.NestedCustomField);
            }

            return dynamicFields;
        }
    }
}
