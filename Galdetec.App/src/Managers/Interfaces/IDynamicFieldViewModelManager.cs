/*
 * Declares the bridge between dynamic field view models and their values. LoadDynamicFields builds
 * view models for an entity. GetDynamicFieldValues reads values back out, keyed by an int or
 * string entity id. The Has methods check the collection for missing required entries and invalid
 * values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Galdetec.App.DTO;
using Galdetec.App.ViewModels.DynamicFields;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IDynamicFieldViewModelManager
    {
        /// <summary>
        /// Takes the existing view model collection and returns an ObservableCollection. isEditable
        /// defaults to true.
        /// </summary>
        ObservableCollection<DynamicFieldViewModel> LoadDynamicFields(int? entityIdentifier,
            IEnumerable<DynamicField> entityDynamicFields,
            ObservableCollection<DynamicFieldViewModel> dynamicFields,
            bool isEditable = true);
        IEnumerable<DynamicFieldValue> GetDynamicFieldValues(int? entityIdentifier, ObservableCollection<DynamicFieldViewModel> dynamicFields);
        IEnumerable<DynamicFieldValue> GetDynamicFieldValues(string entityIdentifier, ObservableCollection<DynamicFieldViewModel> dynamicFields);
        bool HasEmptyRequiredDynamicFieldValues(ObservableCollection<DynamicFieldViewModel> dynamicFields);
        bool HasEmptyRequiredDetailDynamicFieldValues(ObservableCollection<DynamicFieldViewModel> dynamicFields);
        bool HasInvalidDynamicFieldValues(ObservableCollection<DynamicFieldViewModel> dynamicFields);

        /// <summary>
        /// Checks a sequence of nested custom field view models as a single path.
        /// </summary>
        bool IsValidPath(IEnumerable<NestedCustomFieldViewModel> nestedFields);
    }
}
