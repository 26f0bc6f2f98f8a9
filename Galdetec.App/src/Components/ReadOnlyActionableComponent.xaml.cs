/*
 * Exposes a reusable Xamarin.Forms row view through bindable properties for styles, a left icon,
 * left and right labels and a tap command, and forwards each value to a named child view built by
 * the XAML. Every BindableProperty registers a static propertyChanged callback, which casts the
 * bindable back to this component and writes the new value into its child view. The callback runs
 * for a wrapper setter and for a binding alike. Callbacks fire only when the stored value changes,
 * so the defaults are never pushed into the child views, which keep their XAML values until a
 * different value arrives.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadOnlyActionableComponent : ContentView
    {
        /// <summary>
        /// The value set here is applied directly to BaseGrid_view.Style. A null clears that style,
        /// because the callback does no null check.
        /// </summary>
        public static readonly BindableProperty BaseGridStyleProperty = BindableProperty.Create(
            propertyName: "BaseGridStyle",
            returnType: typeof(Style),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshBaseGridStyle
        );

        /// <summary>
        /// Despite the name, the callback applies this style to Inner_Grid_view, so the style must
        /// target whatever type that element is in the XAML.
        /// </summary>
        public static readonly BindableProperty BaseStackLayoutStyleProperty = BindableProperty.Create(
            propertyName: "BaseStackLayoutStyle",
            returnType: typeof(Style),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshBaseStackLayoutStyle
        );

        public static readonly BindableProperty LeftIconProperty = BindableProperty.Create(
            propertyName: "LeftIcon",
            returnType: typeof(ImageSource),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshLeftIconSource
        );

        /// <summary>
        /// Setting this also checks LeftIcon and can hide the icon view (see RefreshLeftLabelText).
        /// </summary>
        public static readonly BindableProperty LeftLabelProperty = BindableProperty.Create(
            propertyName: "LeftLabel",
            returnType: typeof(string),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshLeftLabelText
        );

        public static readonly BindableProperty LeftLabelStyleProperty = BindableProperty.Create(
            propertyName: "LeftLabelStyle",
            returnType: typeof(Style),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshLeftLabelStyle
        );

        /// <summary>
        /// The command is not run by this class. It is copied onto TapAction_view's
        /// TapGestureRecognizer.CommandProperty, so taps on that view execute it.
        /// </summary>
        public static readonly BindableProperty TapActionProperty = BindableProperty.Create(
            propertyName: "TapAction",
            returnType: typeof(ICommand),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshTapActionCommand
        );

        public static readonly BindableProperty RightLabelProperty = BindableProperty.Create(
            propertyName: "RightLabel",
            returnType: typeof(string),
            defaultValue: null,
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshRightLabelText
        );

        public static readonly BindableProperty RightLabelStyleProperty = BindableProperty.Create(
            propertyName: "RightLabelStyle",
            returnType: typeof(Style),
            declaringType: typeof(ReadOnlyActionableComponent),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RefreshRightLabelStyle
        );

        /// <summary>
        /// The default of 2 lives only in the property store. Because the change callback skips
        /// equal values, RightLabel_view.MaxLines gets a value only once something other than 2 is
        /// set.
        /// </summary>
        public static readonly BindableProperty RightLabelMaxLineProperty = BindableProperty.Create(
           propertyName: "RightLabelMaxLine",
           returnType: typeof(int),
           declaringType: typeof(ReadOnlyActionableComponent),
           defaultValue: 2,
           defaultBindingMode: BindingMode.TwoWay,
           propertyChanged: RefreshRightLabelMaxLine
       );

        public Style BaseGridStyle
        {
            get => (Style)GetValue(BaseGridStyleProperty);
            set
            {
                // The guard skips the store write and the extra notification when the same style
                // instance is assigned again. SetValue then triggers RefreshBaseGridStyle, which
                // updates the child view.
                if (Equals(BaseGridStyle, value))
                    return;
                SetValue(BaseGridStyleProperty, value);
                // Bindings set BaseGridStyleProperty directly and bypass this setter, so this call
                // only covers assignments made through the CLR property.
                OnPropertyChanged(nameof(BaseGridStyle));
            }
        }

        public Style BaseStackLayoutStyle
        {
            get => (Style)GetValue(BaseStackLayoutStyleProperty);
            set
            {
                if (Equals(BaseStackLayoutStyle, value))
                    return;
                SetValue(BaseStackLayoutStyleProperty, value);
                OnPropertyChanged(nameof(BaseStackLayoutStyle));
            }
        }

        public ImageSource LeftIcon
        {
            get => (ImageSource)GetValue(LeftIconProperty);
            set
            {
                if (Equals(LeftIcon, value))
                    return;
                SetValue(LeftIconProperty, value);
                OnPropertyChanged(nameof(LeftIcon));
            }
        }

        public string LeftLabel
        {
            get => (string)GetValue(LeftLabelProperty);
            set
            {
                // String == compares by content, so assigning equal text, or null over null,
                // returns early and never reaches RefreshLeftLabelText.
                if (LeftLabel == value)
                    return;
                SetValue(LeftLabelProperty, value);
                OnPropertyChanged(nameof(LeftLabel));
            }
        }

        public Style LeftLabelStyle
        {
            get => (Style)GetValue(LeftLabelStyleProperty);
            set
            {
                if (Equals(LeftLabelStyle, value))
                    return;
                SetValue(LeftLabelStyleProperty, value);
                OnPropertyChanged(nameof(LeftLabelStyle));
            }
        }

        public ICommand TapAction
        {
            get => (ICommand)GetValue(TapActionProperty);
            set
            {
                if (Equals(TapAction, value))
                    return;
                SetValue(TapActionProperty, value);
                OnPropertyChanged(nameof(TapAction));
            }
        }

        public string RightLabel
        {
            get => (string)GetValue(RightLabelProperty);
            set
            {
                if (RightLabel == value)
                    return;
                SetValue(RightLabelProperty, value);
                OnPropertyChanged(nameof(RightLabel));
            }
        }

        public Style RightLabelStyle
        {
            get => (Style)GetValue(RightLabelStyleProperty);
            set
            {
                if (Equals(RightLabelStyle, value))
                    return;
                SetValue(RightLabelStyleProperty, value);
                OnPropertyChanged(nameof(RightLabelStyle));
            }
        }

        public int RightLabelMaxLine
        {
            get => (int)GetValue(RightLabelMaxLineProperty);
            set
            {
                // The int comparison stops a rebound equal value from reaching
                // RefreshRightLabelMaxLine again.
                if (RightLabelMaxLine == value)
                    return;
                SetValue(RightLabelMaxLineProperty, value);
                OnPropertyChanged(nameof(RightLabelMaxLine));
            }
        }

        public ReadOnlyActionableComponent()
        {
            // Creates the named child views (BaseGrid_view, LeftLabel_view, and so on) that every
            // static callback writes to. Those callbacks assume the fields are already set.
            InitializeComponent();
        }

        private static void RefreshBaseGridStyle(BindableObject bindable, object oldValue, object newValue)
        {
            // The pattern match ignores any other BindableObject. The callback is shared through
            // the static property, so it is typed only as BindableObject.
            if (bindable is ReadOnlyActionableComponent component)
            {
                component.BaseGrid_view.Style = (Style)newValue;
            }
        }

        private static void RefreshBaseStackLayoutStyle(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ReadOnlyActionableComponent component)
            {
                // This writes to the inner element, not to BaseGrid_view, so the two style
                // properties target different levels of the layout.
                component.Inner_Grid_view.Style = (Style)newValue;
            }
        }

        private static void RefreshLeftIconSource(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ReadOnlyActionableComponent component)
            {
                // Changing the source does not change LeftIcon_view.IsVisible. Visibility is
                // handled only in RefreshLeftLabelText.
                component.LeftIcon_view.Source = (ImageSource)newValue;
            }
        }

        private static void RefreshLeftLabelText(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ReadOnlyActionableComponent component)
            {
                // A null label clears the text, because no null check is made before the cast.
                component.LeftLabel_view.Text = (string)newValue;
                // Visibility is checked against LeftIcon as stored at the moment the label
                // changes. For example, if LeftLabel is bound to "Name" while LeftIcon is still
                // null, the icon view is hidden. The icon view is only ever hidden here and never
                // shown again by this class.
                if (component.LeftIcon == null)
                {
                    component.LeftIcon_view.IsVisible = false;
                }
            }
        }

        private static void RefreshLeftLabelStyle(BindableObject bindable, object oldValue, object newValue)
        {
            // Unlike the grid style callbacks, a null or non-Style value is ignored here, so
            // resetting LeftLabelStyle to null leaves the previous style on LeftLabel_view.
            if (bindable is ReadOnlyActionableComponent component && newValue is Style)
            {
                component.LeftLabel_view.Style = (Style)newValue;
            }
        }

        private static void RefreshTapActionCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ReadOnlyActionableComponent component)
            {
                // The command is set through the recognizer's bindable property with the raw
                // newValue. A null TapAction therefore detaches the command, and taps do nothing.
                component.TapAction_view.SetValue(TapGestureRecognizer.CommandProperty, newValue);
            }
        }

        private static void RefreshRightLabelText(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ReadOnlyActionableComponent component)
            {
                // Unlike the left label, no visibility rule is applied here. The text is simply
                // replaced, and null clears it.
                component.RightLabel_view.Text = (string)newValue;
            }
        }

        private static void RefreshRightLabelStyle(BindableObject bindable, object oldValue, object newValue)
        {
            // The same guard as the left label style: null leaves RightLabel_view with its last
            // applied style.
            if (bindable is ReadOnlyActionableComponent component && newValue is Style)
            {
                component.RightLabel_view.Style = (Style)newValue;
            }
        }

        private static void RefreshRightLabelMaxLine(BindableObject bindable, object oldValue, object newValue)
        {
            // The type check guards the unboxing cast. Values are not range-checked, so a value
            // such as 0 or a negative number goes straight to MaxLines, and how it is treated
            // depends on Xamarin.Forms.
            if (bindable is ReadOnlyActionableComponent component && newValue is int)
            {
                component.RightLabel_view.MaxLines = (int)newValue;
            }
        }
    }
}
