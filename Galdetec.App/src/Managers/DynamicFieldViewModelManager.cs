/*
 * Builds and keeps up to date an observable list of dynamic field view models for one entity, and
 * reads saved values and validation state back out of it. LoadDynamicFields filters the field
 * definitions. It reuses view models already in the passed collection by field id and creates the
 * others through the factory, using values from the value manager. It then empties the same
 * collection and refills it in Order. The other methods only read the view models: they collect
 * non-empty values, highlight required empties and check list details, validity and nested paths.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.DynamicFields;

namespace Galdetec.App.Managers
{
    public class DynamicFieldViewModelManager : IDynamicFieldViewModelManager
    {
        private readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        private readonly IDynamicFieldViewModelFactory _dynamicFieldViewModelFactory;

        public DynamicFieldViewModelManager(IDynamicFieldValueManager dynamicFieldValueManager,
            IDynamicFieldViewModelFactory dynamicFieldViewModelFactory)
        {
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _dynamicFieldViewModelFactory = dynamicFieldViewModelFactory;
        }

        public ObservableCollection<DynamicFieldViewModel> LoadDynamicFields(
            int? entityIdentifier,
            IEnumerable<DynamicField> entityDynamicFields, ObservableCollection<DynamicFieldViewModel> dynamicFields,
            bool isEditable = true)
        {
            var fieldsToAdd = new ObservableCollection<DynamicFieldViewModel>();
            // With an entity id, a removed field stays visible only while that entity has a
            // non-empty stored value for it. Without an id, every removed field is dropped.
            if (entityIdentifier != null)
            {
                entityDynamicFields = entityDynamicFields.Where(i =>
                    !(string.IsNullOrEmpty(_dynamicFieldValueManager
                          .GetDynamicFieldValue(i.Id, entityIdentifier)?.Value) &&
                      i.IsRemoved));
            }
            else
            {
                entityDynamicFields = entityDynamicFields.Where(i => !i.IsRemoved);
            }

            foreach (var item in entityDynamicFields)
            {
                // Matching on DynamicFieldId keeps the existing instance and its state instead of
                // creating a new one for a field that is already loaded.
                var duplicity = dynamicFields.FirstOrDefault(i => i.DynamicFieldId == item.Id);
                if (duplicity != null)
                    fieldsToAdd.Add(duplicity);
                else
                {
                    // entityIdentifier may be null here and is passed on unchanged. If the factory
                    // returns null, the field is left out.
                    var dynamicFieldValue = _dynamicFieldValueManager.GetDynamicFieldValue(item.Id, entityIdentifier);
                    var dynamicFieldViewModel =
                        _dynamicFieldViewModelFactory.GetViewModel(item, dynamicFieldValue, true, isEditable);
                    if (dynamicFieldViewModel != null)
                        fieldsToAdd.Add(dynamicFieldViewModel);
                }
            }

            // The collection is cleared only after fieldsToAdd is built, because reused items are
            // read from it. Refilling the same instance means anything holding a reference sees
            // the new contents.
            ClearDynamicFields(dynamicFields);

            foreach (var field in fieldsToAdd
                .OrderBy(df => df.Order))
            {
                dynamicFields.Add(field);
            }

            return dynamicFields;
        }

        public IEnumerable<DynamicFieldValue> GetDynamicFieldValues(int? entityIdentifier,
            ObservableCollection<DynamicFieldViewModel> dynamicFields)

        {
            return GetDynamicFieldValues(entityIdentifier?.ToString(), dynamicFields);
        }

        public IEnumerable<DynamicFieldValue> GetDynamicFieldValues(string entityIdentifier,
            ObservableCollection<DynamicFieldViewModel> dynamicFields)

        {
            // Each view model produces a value for the given id. Blank values and values equal to
            // "-1" are left out of the result.
            return dynamicFields.Select(df => df.GetDynamicFieldValue(entityIdentifier))
                .Where(v => !string.IsNullOrWhiteSpace(v.Value) && v.Value != "-1");
        }

        public bool HasEmptyRequiredDynamicFieldValues(ObservableCollection<DynamicFieldViewModel> dynamicFields)
        {
            // The non-short-circuiting | inside Aggregate calls HighlightEmptyAndRequired on every
            // required field, so all of them get highlighted instead of stopping at the first. An
            // empty list gives false.
            return dynamicFields.Where(df => df.IsRequired)
                .Aggregate(false, (current, dynamicFieldViewModel) =>
                    current | dynamicFieldViewModel.HighlightEmptyAndRequired());
        }

        public bool HasEmptyRequiredDetailDynamicFieldValues(ObservableCollection<DynamicFieldViewModel> dynamicFields)
        {
            foreach (var dynamicFieldViewModel in dynamicFields)
            {
                // Returns at the first list or filterable list field with an empty required
                // detail. Other view model types are not checked.
                if (dynamicFieldViewModel is ListDynamicFieldViewModel {} model 
                    && model.HasEmptyRequiredDetail())
                {
                    return true;
                }
                
                if (dynamicFieldViewModel is FilterableListDynamicFieldViewModel {} filterableListDynamicFieldViewModel
                    && filterableListDynamicFieldViewModel.HasEmptyRequiredDetail())
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasInvalidDynamicFieldValues(ObservableCollection<DynamicFieldViewModel> dynamicFields)
        {
            return dynamicFields.Any(df => !df.IsValid);
        }

        public bool IsValidPath(IEnumerable<NestedCustomFieldViewModel> nestedFields)
        {
            // An empty sequence counts as valid.
            return nestedFields.All(i => i.ValidatePath());
        }


        private void ClearDynamicFields(ObservableCollection<DynamicFieldViewModel> dynamicFields)
        {
            // The ToList snapshot lets items be removed while iterating. Removing them one at a
            // time raises a separate change notification for each item.
            foreach (var dynamicFieldViewModel in dynamicFields.ToList())
            {
                dynamicFields.Remove(dynamicFieldViewModel);
            }
        }
    }
}
