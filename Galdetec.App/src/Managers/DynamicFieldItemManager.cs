/*
 * Supplies the selectable items of a dynamic field. Items come from local repositories or from
 * payment types mapped into items, and filtered searches are passed to the remote dynamic field
 * service. GetDynamicFieldItemsByDynamicFieldType picks the source, AddDeletedItem keeps the saved
 * value visible, and OrderDynamicFieldsItems sets the display order.
 */
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Managers.Interfaces;
using Galdetec.Service.Http.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galdetec.App.Managers
{
    public class DynamicFieldItemManager : IDynamicFieldItemManager
    {
        private readonly IDynamicFieldItemRepository _dynamicFieldItemRepository;
        private readonly INestedCustomFieldItemToShowRepository _nestedCustomFieldItemToShowRepository;
        private readonly IDynamicFieldService _dynamicFieldService;
        private readonly IProfileManager _profileManager;
        private readonly IPaymentTypeManager _paymentTypeManager;

        public DynamicFieldItemManager(IDynamicFieldItemRepository dynamicFieldItemRepository,
            INestedCustomFieldItemToShowRepository nestedCustomFieldItemToShowRepository,
            IDynamicFieldService dynamicFieldService,
            IProfileManager profileManager,
            IPaymentTypeManager paymentTypeManager)
        {
            _dynamicFieldItemRepository = dynamicFieldItemRepository;
            _nestedCustomFieldItemToShowRepository = nestedCustomFieldItemToShowRepository;
            _dynamicFieldService = dynamicFieldService;
            _profileManager = profileManager;
            _paymentTypeManager = paymentTypeManager;
        }

        public IEnumerable<DynamicFieldItem> GetFieldItems(int profileId, int dynamicFieldId, int userId)
        {
            return _dynamicFieldItemRepository.Select(dfi => dfi.IdProfile == profileId && !dfi.IsRemoved && dfi.DynamicFieldId == dynamicFieldId && dfi.UserId == userId);
        }

        public async Task<T> GetFilteredDynamicFieldItems<T>(int dynamicFieldId, string filter, int reviewedUserId = 0, int? nestedFieldNodeId = null)
        {
            return await _dynamicFieldService.GetFilteredDynamicFieldItems<T>(dynamicFieldId, filter, reviewedUserId, nestedFieldNodeId);
        }

        public IEnumerable<DynamicFieldItem> GetDynamicFieldItemsByDynamicFieldType(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue, bool showRealTimePaymentTypeInTips, bool loadRootNestedFieldItems)
        {
            // The id from GetActiveUserId is passed where a profile id is expected, both in the
            // root nested lookup and in GetFieldItems.
            var activeProfileId = _profileManager.GetActiveUserId();
            
            IEnumerable<DynamicFieldItem> dynamicFieldItems;
            // Loading root nested items takes precedence over the field type. For a payment-type
            // field, the payment types of the field's user are listed, leaving out real-time
            // reconcilable ones unless showRealTimePaymentTypeInTips is set. Removed,
            // integration-only and mileage-defaults-only types are also dropped, and each
            // remaining type becomes an item with its id and name.
            if (loadRootNestedFieldItems)
                dynamicFieldItems = GetRootNestedFieldItems(dynamicField.Id, activeProfileId, dynamicField.UserId); 
            else if (dynamicField.Type == DynamicFieldTypeEnum.PaymentType)
                dynamicFieldItems = (!showRealTimePaymentTypeInTips ? _paymentTypeManager.GetPaymentTypesWithoutRealTimeReconcilableTypesByUserId(dynamicField.UserId, false)
                    : _paymentTypeManager.GetAllPaymentTypesByUserId(dynamicField.UserId)).Where(t => !t.IsRemoved && !t.OnlyIntegrations && !t.MileageDefaultsOnly)
                    .Select(i => new DynamicFieldItem { Id = i.Id, DynamicFieldId = dynamicField.Id, IsDetailRequired = false, Name = i.Name });
            else
                dynamicFieldItems = GetFieldItems(activeProfileId, dynamicField.Id, dynamicField.UserId);

            // Runs after every source, so a value that points to an item no longer offered still
            // appears in the list.
            dynamicFieldItems = AddDeletedItem(dynamicFieldItems, dynamicFieldValue);

            return OrderDynamicFieldsItems(dynamicFieldItems);
        }

        public IEnumerable<DynamicFieldItem> OrderDynamicFieldsItems(IEnumerable<DynamicFieldItem> dtoFieldItem)
        {
            // Default items come first, then items by Order ascending, with those lacking an Order
            // placed last as int.MaxValue. Ties are then sorted by name, with a null name sorting
            // as empty.
            return dtoFieldItem.OrderByDescending(fi => fi.Default)
                    .ThenBy(fi => fi.Order ?? int.MaxValue)
                    .ThenBy(fi => fi.Name ?? string.Empty);
        }

        public void AddDynamicFieldItem(DynamicFieldItem dtoFieldItem)
        {
            _dynamicFieldItemRepository.Add(dtoFieldItem, 0);
        }

        public void DeleteDynamicFieldItem(int userId)
        {
            _dynamicFieldItemRepository.DeleteByUserId(userId);
        }

        private IEnumerable<DynamicFieldItem> GetRootNestedFieldItems(int rootCustomFieldId, int profileId, int userId)
        {
            // Gets the ids of the items set to show at the root of this nested field for the
            // profile. The user's items are then kept only when their id is in that set.
            var itemsToShowIds = _nestedCustomFieldItemToShowRepository
                .Select(i => i.RootCustomFieldId == rootCustomFieldId && i.ProfileId == profileId)
                .Select(i => i.ItemToShowId);

            var items = _dynamicFieldItemRepository.Select(i => i.IdProfile == profileId && i.UserId == userId && itemsToShowIds.Contains(i.Id));

            return items;
        }

        private IEnumerable<DynamicFieldItem> AddDeletedItem(IEnumerable<DynamicFieldItem> currentItems, DynamicFieldValue dynamicFieldValue)
        {
            var items = currentItems;
            // A null ItemId compares false with 0, so values without an item are skipped. When the
            // saved item is missing, an item rebuilt from the saved value is appended: field 7
            // with item 42 gets its name from FieldValue and the ExternalId "7-42".
            if (dynamicFieldValue.ItemId > 0 && !items.Any(i => i.Id == dynamicFieldValue.ItemId.Value))
            {
                var deletedItem = new DynamicFieldItem
                {
                    Id = dynamicFieldValue.ItemId.Value,
                    Name = dynamicFieldValue.FieldValue,
                    DynamicFieldId = dynamicFieldValue.DynamicFieldId,
                    ExternalId = $"{dynamicFieldValue.DynamicFieldId}-{dynamicFieldValue.ItemId.Value}",
                    IdProfile = dynamicFieldValue.IdProfile
                };
                items = items.Append(deletedItem);
            }

            return items;
        }
    }
}
