/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its XAML.
 */
using Xamarin.Forms;

namespace Galdetec.App.Views
{
    public partial class BaseExpenseTemplate : ContentView
    {
        public BaseExpenseTemplate()
        {
            // Builds the XAML-declared child elements, so they exist once construction finishes.
            InitializeComponent();
        }
    }
}
