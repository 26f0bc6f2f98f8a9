/*
 * Contract for searching filterable items by text, selecting one, clearing the selection and
 * reading the selected value.
 */
using System.Threading.Tasks;
using Galdetec.App.Components;

namespace Galdetec.App.Interfaces
{
    public interface IFilterableItemSearch
    {
        string SelectedValue { get; }
        Task<FilterableItemSearch> SearchItems(string filter);
        void SelectItem(FilterableItem item);
        void CleanItem();
    }
}
