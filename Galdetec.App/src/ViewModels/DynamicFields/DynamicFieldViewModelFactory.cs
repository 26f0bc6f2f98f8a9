/*
 * Chooses and builds the concrete view model for a DynamicField according to its Type, passing
 * each variant only the services and flags it takes. Text splits on IsFilterable, while Form and
 * WebserviceList split on isEditable into editable and read-only variants. Three list types share
 * one view model. Nested fields look up a root configuration and wrap the configured root field in
 * a NestedCustomFieldViewModel, which also receives the factory itself. An unrecognised type, or a
 * Nested field with no configuration, yields null, so callers must handle a null result.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public class DynamicFieldViewModelFactory : IDynamicFieldViewModelFactory
    {
        /// <summary>
        /// These services are held only to hand to the view models built in GetViewModel. The
        /// factory itself calls only the field, value and profile managers, and only for Nested
        /// fields.
        /// </summary>
        private readonly IViewNavigation _navigation;
        private readonly IDynamicFieldItemRepository _dynamicFieldItemRepository;
        private readonly IDynamicFieldItemManager _dynamicFieldItemManager;
        private readonly IConnectivityManager _connectivityManager;
        private readonly IProfileManager _profileManager;
        private readonly IPaymentTypeManager _paymentTypeManager;
        private readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        private readonly IDynamicFieldRecordManager _dynamicFieldRecordManager;
        private readonly IDynamicFieldManager _dynamicFieldManager;

        public DynamicFieldViewModelFactory(IViewNavigation navigation, IConnectivityManager connectivityManager,
            IDynamicFieldItemRepository dynamicFieldItemRepository, IProfileManager profileManager, IDynamicFieldItemManager dynamicFieldItemManager, IPaymentTypeManager paymentTypeManager, IDynamicFieldValueManager dynamicFieldValueManager, IDynamicFieldRecordManager dynamicFieldRecordManager, IDynamicFieldManager dynamicFieldManager)
        {
            _navigation = navigation;
            _dynamicFieldItemRepository = dynamicFieldItemRepository;
            _dynamicFieldItemManager = dynamicFieldItemManager;
            _paymentTypeManager = paymentTypeManager;
            _connectivityManager = connectivityManager;
            _profileManager = profileManager;
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _dynamicFieldRecordManager = dynamicFieldRecordManager;
            _dynamicFieldManager = dynamicFieldManager;
        }

        /// <summary>
        /// Most optional flags reach only some variants. hasToLoadFavouriteValue goes to
        /// WebServiceSelect and Extended, blockedByAssociatedTip to Digit and the list types,
        /// userOwnerOfTheExpenseId to WebServiceSelect only, and the last two flags to the list
        /// view model only. Other variants fall back to their own defaults.
        /// </summary>
        public DynamicFieldViewModel GetViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue,
            bool hasToLoadFavouriteValue = true, bool isEditable = true, bool blockedByAssociatedTip = false, int userOwnerOfTheExpenseId = 0, bool showRealTimePaymentTypeInTips = false, bool loadRootNestedFieldItems = false)
        {
            switch (dynamicField.Type)
            {
                case DynamicFieldTypeEnum.Text:

                    // Filterable text fields get the navigation, item and profile services; plain
                    // text needs none of them.
                    if (dynamicField.IsFilterable)
                        return new FilterableTextDynamicFieldViewModel(dynamicField, dynamicFieldValue, _navigation,
                            _dynamicFieldItemManager, _profileManager, isEditable);

                    return new TextDynamicFieldViewModel(dynamicField, dynamicFieldValue, isEditable);

                case DynamicFieldTypeEnum.Number:
                    return new NumberDynamicFieldViewModel(dynamicField, dynamicFieldValue, isEditable);

                case DynamicFieldTypeEnum.Digit:
                    return new DigitDynamicFieldViewModel(dynamicField, dynamicFieldValue, isEditable,
                        blockedByAssociatedTip, _profileManager);

                case DynamicFieldTypeEnum.Boolean:
                    return new BooleanDynamicFieldViewModel(dynamicField, dynamicFieldValue, isEditable);

                case DynamicFieldTypeEnum.Date:
                    return new DateDynamicFieldViewModel(dynamicField, dynamicFieldValue, isEditable);

                // SelectList, AutocompleteList and List all map to the same list view model, which
                // takes the item repository and manager.
                case DynamicFieldTypeEnum.SelectList:
                case DynamicFieldTypeEnum.AutocompleteList:
                case DynamicFieldTypeEnum.List:
                    return new ListDynamicFieldViewModel(_dynamicFieldItemRepository, _dynamicFieldItemManager,
                        dynamicField, dynamicFieldValue, isEditable, blockedByAssociatedTip, showRealTimePaymentTypeInTips, loadRootNestedFieldItems);

                case DynamicFieldTypeEnum.Form:

                    // An editable form gets the editable table view model; otherwise a read-only
                    // table is built with the same services.
                    if (isEditable)
                        return new TableDynamicFieldViewModel(dynamicField, dynamicFieldValue, _navigation,
                            _dynamicFieldRecordManager, _profileManager);

                    return new TableDynamicFieldReadOnlyViewModel(dynamicField, dynamicFieldValue, _navigation,
                        _dynamicFieldRecordManager, _profileManager);

                case DynamicFieldTypeEnum.WebServiceSelect:
                    return new WebServiceDynamicFieldViewModel(dynamicField, dynamicFieldValue, _connectivityManager,
                        _navigation, _dynamicFieldItemManager, isEditable, hasToLoadFavouriteValue, userOwnerOfTheExpenseId);

                case DynamicFieldTypeEnum.WebserviceList:
                    if (isEditable)
                        return new WebServiceListDynamicFieldViewModel(dynamicField, dynamicFieldValue, _navigation);

                    return new WebServiceListDynamicFieldReadOnlyViewModel(dynamicField, dynamicFieldValue);

                case DynamicFieldTypeEnum.Extended:
                    return new CombinedDynamicFieldViewModel(dynamicField, dynamicFieldValue, _navigation,
                        _dynamicFieldRecordManager, _profileManager, hasToLoadFavouriteValue, isEditable);

                case DynamicFieldTypeEnum.Nested:

                    DynamicFieldViewModel vmodel = null;
                    // The nested root configuration is resolved per active user and outer field
                    // id. If there is none, vmodel stays null and the method returns null.
                    NestedCustomFieldRootConfiguration config = this._dynamicFieldManager.GetNestedRootElementConfig(this._profileManager.GetActiveUserId(), dynamicField.Id);
                    if (config is object)
                    {
                        DynamicField rootNestedField = this._dynamicFieldManager.GetDynamicField(this._profileManager.GetActiveUserId(), config.RootCustomFieldId);
                        // The value is reloaded by the outer field id and the ExternalId of the
                        // passed value, rather than using the passed value directly, so
                        // dynamicFieldValue must not be null here.
                        DynamicFieldValue    nestedFieldValue   = this._dynamicFieldValueManager.GetDynamicFieldValue(dynamicField.Id, dynamicFieldValue.ExternalId);
                        // The root field returned by the manager is modified in place. It inherits
                        // the outer field's required flag and user, and its name gets the outer
                        // name as a prefix, for example "Project" and "Client" give "Project -
                        // Client".
                        rootNestedField.IsRequired = dynamicField.IsRequired;
                        rootNestedField.Name = dynamicField.Name + " - " + rootNestedField.Name;
                        rootNestedField.UserId = dynamicField.UserId;
                        vmodel = new NestedCustomFieldViewModel(rootNestedField, nestedFieldValue, isEditable, config.NestedCustomFieldId, config.NodeId , this._dynamicFieldManager, this._profileManager, this, this._dynamicFieldValueManager, _connectivityManager);
                        // NestedFieldId records the outer field's id. Name is then assigned the
                        // combined name again, so that name holds even if the constructor set a
                        // different one.
                        vmodel.NestedFieldId = dynamicField.Id;
                        vmodel.Name = rootNestedField.Name;
                    }
                    return vmodel;

                default:
                    // Unhandled types return null rather than throwing.
                    return null;
            }
        }
    }
}
