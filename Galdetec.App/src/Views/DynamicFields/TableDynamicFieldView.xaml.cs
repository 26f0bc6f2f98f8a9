/*
 * Code-behind for a compiled XAML view extending DynamicFieldView; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableDynamicFieldView : DynamicFieldView
    {
        public TableDynamicFieldView()
        {
            // Builds the element tree from the paired XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
