/*
 * Xamarin.Forms list cell whose layout is defined in its partial XAML counterpart.
 */
using Xamarin.Forms;

namespace Galdetec.App.Views
{
    public partial class MenuItemSavedReportTemplate : ViewCell
    {
        public MenuItemSavedReportTemplate()
        {
            // Builds the XAML-declared content; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
