/*
 * Page whose constructor only loads its XAML-defined layout through InitializeComponent.
 */
namespace Galdetec.App.Pages {
    public partial class TableRowsDynamicFieldPage : GaldetecBaseContentPage {
        public TableRowsDynamicFieldPage() {
            this.InitializeComponent();
        }
    }
}
