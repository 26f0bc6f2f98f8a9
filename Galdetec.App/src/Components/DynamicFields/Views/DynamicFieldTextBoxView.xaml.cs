/*
 * Shows one text-box dynamic field: the base view passes the field to its view model, and the
 * constructor then picks the entry's keyboard from the field type.
 */
using Galdetec.App.Components.DynamicFields.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components.DynamicFields.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFieldTextBoxView : DynamicFieldView
    {
        public DynamicFieldTextBoxView(DynamicField dynamicField) : base(dynamicField)
        {
            InitializeComponent();

			// Only TextBoxNumber gets a numeric keyboard; TextBoxText and TextBoxDigit keep
			// whatever keyboard the markup gives the entry.
			if(dynamicField.Type == DynamicFieldTypeEnum.TextBoxNumber)
            {
                EntryValue.Keyboard = Keyboard.Numeric;
            }
        }
    }
}
