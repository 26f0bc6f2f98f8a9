/*
 * A stack layout with no logic of its own; its only constructor loads its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components.DynamicFields.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFieldMultipleSelectorView : StackLayout
    {
        public DynamicFieldMultipleSelectorView()
        {
            InitializeComponent();
        }
    }
}
