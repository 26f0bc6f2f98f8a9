/*
 * Code-behind of the date-picker view for one dynamic field: the base class takes the field, then
 * the compiled XAML loads.
 */
using Galdetec.App.Components.DynamicFields.Models;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components.DynamicFields.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFieldDatePickerView : DynamicFieldView
    {
        public DynamicFieldDatePickerView(DynamicField dynamicField) : base(dynamicField)
        {
            InitializeComponent();
        }
    }
}
