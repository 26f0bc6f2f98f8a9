/*
 * Pairs a filterable search service with its filter configuration, a title and a minimum character
 * count, for an autocomplete page.
 */
using Galdetec.App.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class AutoCompleteParameters
    {
        public IFilterableItemSearch Service { get; set; }
        public FilterConfiguration Configuration { get; set; }
    }
}
