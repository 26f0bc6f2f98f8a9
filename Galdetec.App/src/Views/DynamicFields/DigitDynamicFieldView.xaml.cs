/*
 * A compiled XAML view that extends DynamicFieldView, with its layout declared in markup.
 */
using Galdetec.App.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitDynamicFieldView : DynamicFieldView
    {
        public DigitDynamicFieldView()
        {
            // Builds the controls declared in the paired XAML file; named elements are null before
            // this call.
            InitializeComponent();
        }
    }
}
