using System;
using System.Collections.Generic;
using Galdetec.App.Components.DynamicFields.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components.DynamicFields.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicFieldListView : StackLayout
    {
        public DynamicFieldListView()
        {
            InitializeComponent();
        }

        public DynamicFieldListView(IList<DynamicField> items)
        {
            InitializeComponent();

            Items = items;
        }

        public IList<DynamicField> Items
        {
            get => (IList<DynamicField>)GetValue(ItemsProperty);
            set
            {
                // Skipping an equal list leaves the existing children as they are.
                if (Equals(Items, value))
                {
                    return;
                }

                // Every accepted assignment clears and rebuilds all child views through the
                // changed callback, so editing the list in place shows nothing until a different
                // list is assigned.
                SetValue(ItemsProperty, value);

                OnPropertyChanged();
            }
        }

        private void LoadData(IList<DynamicField> fields)
        {
            Children.Clear();

            // A null list leaves the view empty after the clear.
            if(fields != null)
            {
                foreach (var field in fields)
                {
                    // Types with no case here are skipped and add no child.
                    switch (field.Type)
                    {
                        case DynamicFieldTypeEnum.DatePicker:
                            Children.Add(new DynamicFieldDatePickerView(field));
                            break;

                        case DynamicFieldTypeEnum.ListPicker:
                            Children.Add(new DynamicFieldListPickerView(field));
                            break;

                        case DynamicFieldTypeEnum.MultipleSelector:
                            // Multiple selection shows only a fixed label and binds no field data.
                            Children.Add(new Label { Text = "MultipleSelector" });
                            break;

                        case DynamicFieldTypeEnum.TextBoxText:
                        case DynamicFieldTypeEnum.TextBoxNumber:
                        case DynamicFieldTypeEnum.TextBoxDigit:
                            Children.Add(new DynamicFieldTextBoxView(field));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The default is one shared empty list. Its changed callback rebuilds the child views
        /// from the new value.
        /// </summary>
        public static BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IList<DynamicField>), typeof(DynamicFieldListView),
                new List<DynamicField>(), BindingMode.OneWay, null, null,
                (bindable, oldValue, newValue) =>
                {
                    ((DynamicFieldListView)bindable).LoadData((IList<DynamicField>)newValue);
                });
    }
}
