/*
 * Holds the title and the number of typed characters an autocomplete search waits for before it
 * queries.
 */
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class FilterConfiguration
    {
        public string Title { get; set; }
        public int MinCharsBeforeSearching { get; set; }
    }
}
