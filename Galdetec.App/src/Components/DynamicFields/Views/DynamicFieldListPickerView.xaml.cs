/*
 * Shows a dynamic field as a list picker, passing the field to the base view, and moves focus to
 * the picker when its change area is tapped.
 */
using System;
using Galdetec.App.Components.DynamicFields.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components.DynamicFields.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFieldListPickerView : DynamicFieldView
    {
        public DynamicFieldListPickerView(DynamicField dynamicField)
            : base(dynamicField)
        {
            InitializeComponent();
        }

        private void ChangePicker_OnTapped(object sender, EventArgs e)
        {
            // Putting focus on the picker opens it for selection, so tapping the surrounding area
            // works like tapping the picker itself.
            ChangePicker.Focus();
        }
    }
}
