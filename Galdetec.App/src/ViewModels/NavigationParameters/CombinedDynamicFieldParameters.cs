/*
 * Passes an existing combined dynamic field view model on to the page that is navigated to.
 */
using Galdetec.App.ViewModels.DynamicFields;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class CombinedDynamicFieldParameters
    {
        public CombinedDynamicFieldViewModel BaseCombinedViewModel { get; set; }
    }
}
