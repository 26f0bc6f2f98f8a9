/*
 * Contract for building the view model of one dynamic field from its definition and current value.
 * By default the field is editable and loads its favourite value; the other options are off or 0.
 */
using Galdetec.App.DTO;

namespace Galdetec.App.ViewModels.DynamicFields
{
    public interface IDynamicFieldViewModelFactory
    {
        DynamicFieldViewModel GetViewModel(DynamicField dynamicField, DynamicFieldValue dynamicFieldValue,
            bool hasToLoadFavouriteValue = true, bool isEditable = true, bool blockedByAssociatedTip = false, int userOwnerOfTheExpenseId = 0, bool showRealTimePaymentTypeInTips = false, bool loadRootNestedFieldItems = false);
    }
}
