/*
 * Code-behind for a DynamicFieldView subclass whose layout comes entirely from its XAML, compiled
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableDynamicFieldReadOnlyView : DynamicFieldView
    {
        public TableDynamicFieldReadOnlyView()
        {
            // Builds the XAML-defined layout; elements named in the markup are null until this
            // call runs.
            InitializeComponent();
        }
    }
}
