/*
 * The constructor loads the markup, then gives the field to the view model held in BindingContext;
 * that context must already be a DynamicFieldViewModel, or the cast throws.
 */
using Galdetec.App.Components.DynamicFields.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components.DynamicFields.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFieldView : StackLayout
    {
        public DynamicFieldView(DynamicField dynamicField)
        {
            InitializeComponent();

            ((ViewModels.DynamicFieldViewModel)BindingContext).DynamicField = dynamicField;
        }
    }
}
