/*
 * Code-behind for a XAML-compiled DynamicFieldView subclass that adds nothing beyond loading its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumberDynamicFieldView : DynamicFieldView
    {
        public NumberDynamicFieldView()
        {
            // Builds the controls declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
