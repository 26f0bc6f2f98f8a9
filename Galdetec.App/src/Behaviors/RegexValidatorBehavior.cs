/*
 * Checks an ExtendedEntry's text against a pattern taken from its binding context each time the
 * text changes. When the context is a DynamicFieldViewModel with a non-blank ValidationExpression,
 * the handler sets IsValid, colors the text gray or red, and writes the same result back into that
 * view model. With any other context, or a blank expression, nothing happens and IsValid keeps its
 * last value.
 */
using Galdetec.App.Components;
using System;
using System.Text.RegularExpressions;
using Galdetec.App.ViewModels.DynamicFields;
using Xamarin.Forms;

namespace Galdetec.App.Behaviors
{
    public class RegexValidatorBehavior : Behavior<ExtendedEntry>
    {
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set
            {
                // Equal values are skipped, so OnPropertyChanged fires only when validity actually
                // flips.
                if (IsValid == value)
                {
                    return;
                }

                SetValue(IsValidProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to false and binds two-way, so a bound page reads the entry as invalid until
        /// the first text change.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create("IsValid", typeof(bool), typeof(RegexValidatorBehavior), false,
                BindingMode.TwoWay);

        protected override void OnAttachedTo(ExtendedEntry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
        }

        protected override void OnDetachingFrom(ExtendedEntry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var regexp = GetRegularExpression(sender);

            // Null means no pattern applies, so the color and the view model are left as they
            // were.
            if (regexp != null)
            {
                // Empty text counts as valid. A malformed pattern, or a match running over 250 ms,
                // counts as invalid.
                try
                {
                    // Example with pattern ^\d+$: "42" gives true and "4a" gives false, while
                    // empty text gives true without running the regex.
                    IsValid = string.IsNullOrEmpty(regexp) || string.IsNullOrEmpty(e.NewTextValue) ||
                              Regex.IsMatch(e.NewTextValue, regexp,
                                  RegexOptions.None, TimeSpan.FromMilliseconds(250));
                }
                catch (ArgumentException)
                {
                    IsValid = false;
                }
                catch (RegexMatchTimeoutException)
                {
                    IsValid = false;
                }

                ((Entry)sender).TextColor = IsValid
                    ? Color.Gray
                    : Color.Red;

                // Runs after the color is set, so the view model receives the same result the
                // color shows.
                this.SetIsValidInViewModel(sender, IsValid);
            }
        }

        private void SetIsValidInViewModel(object sender, bool isValid)
        {
            if (((BindableObject)sender).BindingContext is DynamicFieldViewModel dynamicField)
                dynamicField.IsValid = isValid;
        }

        /// <summary>
        /// Whitespace-only expressions count as absent and give null, as does any context that is
        /// not a DynamicFieldViewModel.
        /// </summary>
        private string GetRegularExpression(object sender)
        {
            if (((BindableObject)sender).BindingContext is DynamicFieldViewModel dynamicField)
            {
                if (!string.IsNullOrWhiteSpace(dynamicField.ValidationExpression))
                    return dynamicField.ValidationExpression;
                return null;
            }

            return null;
        }
    }
}
