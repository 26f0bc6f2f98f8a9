/*
 * Wraps a reusable view that exposes its label text, button text, tap command and tap-area
 * visibility as four bindable properties, so a page can bind them from its view model. Each
 * property is registered with a change callback. When a value changes, whether through a CLR
 * setter or a binding writing through SetValue, the callback copies it onto a named child element
 * created by the XAML. The CLR wrappers only read and write the bindable store, and they skip
 * writes when the value is unchanged. The callbacks dereference the XAML children, so
 * InitializeComponent has to run before any property is assigned on the instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MergeExpenseWithBankMovementsComponent : ContentView
    {
        public MergeExpenseWithBankMovementsComponent()
        {
            // Populates the named children (TextLabel_view, ButtonLabel_view, TapAction_view,
            // TapAction_stackLayout) that the static change callbacks write to. This call must
            // stay ahead of anything in the constructor that sets one of the four properties.
            InitializeComponent();
        }

        /// <summary>
        /// The TextLabel bindable property.
        /// </summary>
        public static readonly BindableProperty TextLabelProperty =
            BindableProperty.Create(
                "TextLabel",
                typeof(string),
                typeof(MergeExpenseWithBankMovementsComponent),
                default(string),
                BindingMode.TwoWay,
                propertyChanged: RefreshTextLabelText);

        /// <summary>
        /// The ButtonLabel bindable property.
        /// </summary>
        public static readonly BindableProperty ButtonLabelProperty =
            BindableProperty.Create(
                "ButtonLabel",
                typeof(string),
                typeof(MergeExpenseWithBankMovementsComponent),
                default(string),
                BindingMode.TwoWay,
                propertyChanged: RefreshButtonLabelText);

        /// <summary>
        /// The TapAction bindable property.
        /// </summary>
        public static readonly BindableProperty TapActionProperty =
            BindableProperty.Create(
                "TapAction",
                typeof(ICommand),
                typeof(MergeExpenseWithBankMovementsComponent),
                default(ICommand),
                BindingMode.TwoWay,
                propertyChanged: RefreshTapActionCommand);

        /// <summary>
        /// The TapActionVisible bindable property.
        /// </summary>
        public static readonly BindableProperty TapActionVisibleProperty =
            BindableProperty.Create(
                "TapActionVisible",
                typeof(bool),
                typeof(MergeExpenseWithBankMovementsComponent),
                null,
                BindingMode.TwoWay,
                propertyChanged: RefreshTapActionVisibility);

        /// <summary>
        /// Gets or sets TextLabel property.
        /// </summary>
        [SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Required by Xamarin design.")]
        public string TextLabel
        {
            get
            {
                return (string)GetValue(TextLabelProperty);
            }

            set
            {
                // The comparison is ordinal, so a case-only change such as "Total" to "total"
                // still counts as different and is written. An identical string returns before
                // SetValue, so no callback or notification fires.
                if (string.Equals(this.TextLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                // SetValue stores the value and, when it differs from the stored one, invokes
                // RefreshTextLabelText, which updates the on-screen label.
                SetValue(TextLabelProperty, value);
                OnPropertyChanged(nameof(TextLabel));
            }
        }

        /// <summary>
        /// Gets or sets ButtonLabel property.
        /// </summary>
        [SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Required by Xamarin design.")]
        public string ButtonLabel
        {
            get
            {
                return (string)GetValue(ButtonLabelProperty);
            }

            set
            {
                if (string.Equals(this.ButtonLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ButtonLabelProperty, value);
                OnPropertyChanged(nameof(ButtonLabel));
            }
        }

        /// <summary>
        /// Gets or sets TapAction property.
        /// </summary>
        [SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Required by Xamarin design.")]
        public ICommand TapAction
        {
            get
            {
                return (ICommand)GetValue(TapActionProperty);
            }

            set
            {
                // object.Equals compares references unless the command type overrides Equals.
                // Assigning the same instance again does nothing, while a different instance goes
                // on to the tap recognizer.
                if (object.Equals(TapAction, value))
                {
                    return;
                }

                SetValue(TapActionProperty, value);
                OnPropertyChanged(nameof(TapAction));
            }
        }

        /// <summary>
        /// Gets or sets TapActionVisible property.
        /// </summary>
        [SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Required by Xamarin design.")]
        public bool TapActionVisible
        {
            get
            {
                return (bool)GetValue(TapActionVisibleProperty);
            }

            set
            {
                // The plain bool comparison avoids redundant writes. Toggling from false to true
                // reaches RefreshTapActionVisibility and shows the tap area.
                if (this.TapActionVisible == value)
                {
                    return;
                }

                SetValue(TapActionVisibleProperty, value);
                OnPropertyChanged(nameof(TapActionVisible));
            }
        }

        /// <summary>
        /// Refreshes the TextLabel text.
        /// </summary>
        /// <param name="bindable">Bindable object.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void RefreshTextLabelText(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is static and shared by every instance, so the owning view is recovered
            // from the bindable argument. The null check skips any object that is not this
            // component.
            var thisView = bindable as MergeExpenseWithBankMovementsComponent;

            if (thisView != null)
            {
                // Bindings from XAML write through SetValue rather than the TextLabel setter. This
                // callback, not the setter, is what keeps the displayed label in step with the
                // bound value, and a null value clears the text.
                thisView.TextLabel_view.Text = (string)newValue;
            }
        }

        /// <summary>
        /// Refreshes the ButtonLabel text.
        /// </summary>
        /// <param name="bindable">Bindable object.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void RefreshButtonLabelText(BindableObject bindable, object oldValue, object newValue)
        {
            var thisView = bindable as MergeExpenseWithBankMovementsComponent;

            if (thisView != null)
            {
                // Mirrors the text-label callback, but targets the button caption child.
                thisView.ButtonLabel_view.Text = (string)newValue;
            }
        }

        /// <summary>
        /// Refreshes the TapAction Command.
        /// </summary>
        /// <param name="bindable">Bindable object.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void RefreshTapActionCommand(BindableObject bindable, object oldValue, object newValue)
        {
            var thisView = bindable as MergeExpenseWithBankMovementsComponent;

            if (thisView != null)
            {
                // Sets the command on TapAction_view through TapGestureRecognizer.CommandProperty,
                // so a tap executes whichever ICommand is current. A null value leaves the tap
                // with no command attached.
                thisView.TapAction_view.SetValue(TapGestureRecognizer.CommandProperty, newValue);
            }
        }

        /// <summary>
        /// Refreshes the Tapaction Visibility.
        /// </summary>
        /// <param name="bindable">Bindable object.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void RefreshTapActionVisibility(BindableObject bindable, object oldValue, object newValue)
        {
            var thisView = bindable as MergeExpenseWithBankMovementsComponent;

            if (thisView != null)
            {
                // Toggles the visibility of the stack layout containing the tap target, rather
                // than the recognizer itself.
                thisView.TapAction_stackLayout.IsVisible = (bool)newValue;
            }
        }
    }
}
