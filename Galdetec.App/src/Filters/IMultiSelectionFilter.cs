/*
 * Shape of an item in a multi-select filter: an id, a display name and a settable checked state.
 */
namespace Galdetec.App.Filters
{
    public interface IMultiSelectionFilter
    {
        int ItemId { get; set; }
        bool IsChecked { get; set; }
        string ItemName { get; set; }
    }
}
