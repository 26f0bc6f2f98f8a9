/*
 * Code-behind for a DynamicFieldView subclass that builds its layout from XAML.
 */
namespace Galdetec.App.Views.DynamicFields
{
    public partial class FilterableListDynamicFieldView : DynamicFieldView
    {
        /// <summary>
        /// Skipping this call leaves the XAML-declared controls uncreated.
        /// </summary>
        public FilterableListDynamicFieldView() => InitializeComponent();
    }
}
