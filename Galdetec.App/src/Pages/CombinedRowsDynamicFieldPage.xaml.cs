/*
 * Code-behind for a XAML page whose constructor builds the interface declared in markup.
 */
namespace Galdetec.App.Pages
{
    public partial class CombinedRowsDynamicFieldPage : GaldetecBaseContentPage
    {
        public CombinedRowsDynamicFieldPage()
        {
            // Loads the page's XAML, so named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
