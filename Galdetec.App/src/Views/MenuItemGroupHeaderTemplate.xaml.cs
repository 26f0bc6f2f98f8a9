/*
 * ViewCell code-behind; the attribute compiles its XAML at build time instead of parsing it at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemGroupHeaderTemplate : ViewCell
    {
        public MenuItemGroupHeaderTemplate()
        {
            InitializeComponent();
        }
    }
}
