using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    /// <summary>
    /// A component used on the PerDiemView to display a toggable ToDo item
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerDiemItemComponent : ContentView
    {
        public static readonly BindableProperty CheckBoxLabelProperty = BindableProperty.Create(nameof(CheckBoxLabel), typeof(string), typeof(PerDiemItemComponent),propertyChanged: RefreshLeftLabelText);
        /// <summary>
        /// The label for the left side of the component
        /// </summary>
        public string CheckBoxLabel
        {
            get => (string)GetValue(CheckBoxLabelProperty);
            set
            {
                // Ordinal comparison skips SetValue and the extra PropertyChanged when the text is
                // unchanged. Bindings that go through SetValue directly bypass this check.
                if (string.Equals(CheckBoxLabel, value, StringComparison.Ordinal))
                    return;
                SetValue(CheckBoxLabelProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CheckBoxLabelStyleProperty = BindableProperty.Create(nameof(CheckBoxLabelStyle), typeof(Style), typeof(PerDiemItemComponent),propertyChanged: RefreshLeftLabelStyle);
        /// <summary>
        /// The style for the left label
        /// </summary>
        public Style CheckBoxLabelStyle
        {
            get => (Style)GetValue(CheckBoxLabelStyleProperty);
            set
            {
                if (Equals(CheckBoxLabelStyle, value))
                    return;
                SetValue(CheckBoxLabelStyleProperty, value);
                OnPropertyChanged();
            }
        }
        
        public static readonly BindableProperty PerDiemItemIdProperty = BindableProperty.Create(nameof(PerDiemItemId), typeof(int), typeof(PerDiemItemComponent));
        /// <summary>
        /// The id passed to the ItemTappedCommand when the item is tapped.
        /// </summary>
        public int PerDiemItemId
        {
            get => (int)GetValue(PerDiemItemIdProperty);
            set
            {
                // Changing the id does not notify anything else. The new id takes effect only on
                // the next tap.
                if (PerDiemItemId == value)
                    return;
                SetValue(PerDiemItemIdProperty, value);
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// This is nullable so that "not yet known" is possible. Its listener only reacts to true
        /// or false.
        /// </summary>
        public static readonly BindableProperty IsItemSelectedProperty = BindableProperty.Create(nameof(IsItemSelected), typeof(bool?), typeof(PerDiemItemComponent),propertyChanged: IsItemSelectedPropertyChanged);
        /// <summary>
        /// If the component is selected, show a check mark on the checkbox and hide the line strike.
        /// </summary>
        public bool? IsItemSelected
        {
            get => (bool?)GetValue(IsItemSelectedProperty);
            set
            {
                if (bool.Equals(IsItemSelected, value))
                    return;
                SetValue(IsItemSelectedProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(PerDiemItemComponent));
        /// <summary>
        /// Command tapped on the content view
        /// </summary>
        public ICommand ItemTappedCommand
        {
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set
            {
                if (Equals(ItemTappedCommand, value))
                    return;
                SetValue(ItemTappedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty RightLabelProperty = BindableProperty.Create(nameof(RightLabel), typeof(string), typeof(PerDiemItemComponent), propertyChanged: RefreshRightLabelText);
        /// <summary>
        /// The label displayed on the right side of the component.
        /// </summary>
        public string RightLabel
        {
            get => (string)GetValue(RightLabelProperty);
            set
            {
                if (string.Equals(RightLabel, value, StringComparison.Ordinal))
                    return;
                SetValue(RightLabelProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty RightLabelStyleProperty = BindableProperty.Create(nameof(RightLabelStyle), typeof(Style), typeof(PerDiemItemComponent), propertyChanged: RefreshRightLabelStyle);
        /// <summary>
        /// The style for the right label
        /// </summary>
        public Style RightLabelStyle
        {
            get => (Style)GetValue(RightLabelStyleProperty);
            set
            {
                if (Equals(RightLabelStyle, value))
                    return;
                SetValue(RightLabelStyleProperty, value);
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// The default of 2 lines is not pushed to RightLabel_view, because propertyChanged does
        /// not fire for default values. The inner label keeps its own MaxLines until this is set
        /// explicitly.
        /// </summary>
        public static readonly BindableProperty RightLabelMaxLineProperty = BindableProperty.Create(nameof(RightLabelMaxLine), typeof(int), typeof(PerDiemItemComponent), propertyChanged: RefreshRightLabelMaxLine, defaultValue: 2);

        /// <summary>
        /// The max number of lines the right label can be before using ellipsis.
        /// </summary>
        public int RightLabelMaxLine
        {
            get => (int)GetValue(RightLabelMaxLineProperty);
            set
            {
                if (RightLabelMaxLine == value)
                    return;
                SetValue(RightLabelMaxLineProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unset or null leaves the row in its XAML state: enabled, black text and the strike line
        /// visible.
        /// </summary>
        public static readonly BindableProperty IsItemEnabledProperty = BindableProperty.Create(nameof(IsItemEnabled), typeof(bool?), typeof(PerDiemItemComponent), propertyChanged: IsItemEnabledPropertyChanged);
        /// <summary>
        /// Item can only be tapped if set to True. Triggers styling changes when used.
        /// </summary>
        public bool? IsItemEnabled
        {
            get => (bool?)GetValue(IsItemEnabledProperty);
            set
            {
                if (bool.Equals(IsItemEnabled, value))
                    return;
                SetValue(IsItemEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public PerDiemItemComponent()
        {
            // InitializeComponent must run first: it creates CheckBoxAndLabel_view, Strikethrough
            // and RightLabel_view, which the next line and every property-changed listener
            // dereference.
            InitializeComponent();

            // Instead of redirecting all tapped events on the check box into the content view, the command property will be set to content view tapped in C#.
            CheckBoxAndLabel_view.TappedCommand = new Command(PerDiemItemTapped);
        }

        /// <summary>
        /// Called when item is tapped.
        /// </summary>
        private void PerDiemItemTapped()
        {
            // This flips the strike line rather than setting it from the check state, so it only
            // stays in step with the checkbox if both start consistent.
            // IsItemSelectedPropertyChanged and IsItemEnabledPropertyChanged set it absolutely and
            // realign them.
            Strikethrough.IsVisible = !Strikethrough.IsVisible;

            // The id is passed boxed as an int. With the default of 0, a row whose id was never
            // set reports 0. Nothing happens when no command is bound.
            ItemTappedCommand?.Execute(PerDiemItemId);
        }
        
        /// <summary>
        /// Listener used when tapping entire component. Sets the child checkbox and label to be checked/unchecked.
        /// </summary>
        /// <param name="s">Sender Object</param>
        /// <param name="a">Sender event args</param>
        private void EntireItem_OnTapped(object s, EventArgs a)
        {
            // This path flips the checkbox itself, then shares PerDiemItemTapped with the
            // checkbox's own TappedCommand, so a tap anywhere on the row toggles the check, the
            // strike line and the command exactly once.
            CheckBoxAndLabel_view.IsChecked = !CheckBoxAndLabel_view.IsChecked;
            PerDiemItemTapped();
        }
        
        
        /// <summary>
        /// Listener used when IsItemEnabled changes. Adjusting styling of the component depending on value.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the IsItemEnabled property</param>
        /// <param name="newValue">The new value set to the IsItemEnabled property</param>
        private static void IsItemEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a real bool is acted on. Setting null, or leaving the property unset, leaves
            // the current styling and IsEnabled untouched.
            if (!(bindable is PerDiemItemComponent control) || !(newValue is bool val))
                return;
            
            // Writing the same value back is a no-op, because the setter returns early when the
            // value is unchanged, so this does not recurse.
            control.IsItemEnabled = val;
            // Both resource keys must exist in Application.Current.Resources, or the indexer
            // throws when the enabled state changes.
            control.CheckBoxAndLabel_view.LabelStyle = val ? (Style)Application.Current.Resources["Body1BlackRight"] : (Style)Application.Current.Resources["Body1GrayRight"];
            // A disabled row always shows the strike line. Enabling hides it regardless of
            // IsItemSelected, so the order in which the two properties are set decides the final
            // strike state.
            control.Strikethrough.IsVisible = !val;
            control.Strikethrough.Color = val ? Color.Black : Color.LightGray;
            control.RightLabel_view.TextColor = val ? Color.Black : Color.LightGray;
            // IsEnabled false stops the row's tap recognizer from firing, which is how disabled
            // rows ignore taps.
            control.IsEnabled = val;
        }

        /// <summary>
        /// Listener used when IsItemSelected changes. Hides the line strike when selected.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the IsItemSelected property</param>
        /// <param name="newValue">The new value set to the IsItemSelected property</param>
        private static void IsItemSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Null is ignored, so clearing IsItemSelected keeps the last check and strike state on
            // screen.
            if (!(bindable is PerDiemItemComponent control) || !(newValue is bool val))
                return;
            
            // Writing the same value back is a no-op, because the setter returns early when the
            // value is unchanged.
            control.IsItemSelected = val;
            // Selected means checked with no strike line, and unselected means unchecked with the
            // strike shown. A later tap toggles both from here.
            control.CheckBoxAndLabel_view.IsChecked = val;
            control.Strikethrough.IsVisible = !val;
        }
        
        /// <summary>
        /// Listener used when the CheckBoxLabel is updated.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the CheckBoxLabel property</param>
        /// <param name="newValue">The new value set to the CheckBoxLabel property</param>
        private static void RefreshLeftLabelText(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is PerDiemItemComponent control))
                return;
            // A null value is passed through to the inner label as null.
            control.CheckBoxAndLabel_view.Text = (string) newValue;
        }
        
        /// <summary>
        /// Listener used when the CheckBoxLabelStyle is updated.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the CheckBoxLabelStyle property</param>
        /// <param name="newValue">The new value set to the CheckBoxLabelStyle property</param>
        private static void RefreshLeftLabelStyle(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is PerDiemItemComponent control))
                return;
            // A null style is ignored, so the previous left label style stays in place.
            // IsItemEnabledPropertyChanged also overwrites this style whenever the enabled state
            // changes.
            if(newValue is Style style)
                control.CheckBoxAndLabel_view.LabelStyle = style;
        }
        
        /// <summary>
        /// Listener used when the RightLabel is updated.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the RightLabel property</param>
        /// <param name="newValue">The new value set to the RightLabel property</param>
        private static void RefreshRightLabelText(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is PerDiemItemComponent control))
                return;
            control.RightLabel_view.Text = (string) newValue;
        }
        
        /// <summary>
        /// Listener used when the RightLabelStyle is updated.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the RightLabelStyle property</param>
        /// <param name="newValue">The new value set to the RightLabelStyle property</param>
        private static void RefreshRightLabelStyle(BindableObject bindable, object oldValue, object newValue)
        {
            // A null or non-Style value is ignored, and the right label keeps its previous style.
            if (!(bindable is PerDiemItemComponent control) || !(newValue is Style))
                return;
            // The text color set in IsItemEnabledPropertyChanged is a local value, so it overrides
            // any TextColor in this style.
            control.RightLabel_view.Style = (Style) newValue;
        }
        
        /// <summary>
        /// Listener used when the RightLabelMaxLine is updated.
        /// </summary>
        /// <param name="bindable">Teh object the listener is attached too</param>
        /// <param name="oldValue">The old value set to the RightLabelMaxLine property</param>
        /// <param name="newValue">The new value set to the RightLabelMaxLine property</param>
        private static void RefreshRightLabelMaxLine(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is PerDiemItemComponent control) || !(newValue is int))
                return;
            control.RightLabel_view.MaxLines = (int) newValue;
        }
    }
}
