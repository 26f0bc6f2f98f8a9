/*
 * Code-behind for a compiled XAML view that derives from DynamicFieldView and adds no logic of its
 * own.
 */
using Galdetec.App.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BooleanDynamicFieldView : DynamicFieldView
    {
        public BooleanDynamicFieldView()
        {
            // Builds the controls declared in the paired XAML file; named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
