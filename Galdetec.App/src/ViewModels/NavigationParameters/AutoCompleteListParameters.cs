/*
 * Hands a list-style autocomplete page the search service to query, the web service list field
 * view model it fills, that field's identifier and the page title.
 */
using Galdetec.App.Interfaces;
using Galdetec.App.ViewModels.DynamicFields;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class AutoCompleteListParameters
    {
        public IFilterableItemSearch Service { get; set; }
        public WebServiceListDynamicFieldViewModel Model { get; set; }
        public int DynamicFieldId { get; set; }
        public string Title { get; set; }
    }
}
