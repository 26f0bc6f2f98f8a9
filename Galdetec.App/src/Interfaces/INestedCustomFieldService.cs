/*
 * Declares a callback that receives the selected item id together with a nested custom field id.
 */
namespace Galdetec.App.Interfaces
{
    public interface INestedCustomFieldService
    {
        void OnNodeItemSelected(int selectedItemId, int customFieldId);
    }
}
