/*
 * Strips every "." and "," from an Entry's text each time it changes, and replaces a text that is
 * only a single "." or "," with "-". The handler is subscribed on attach and removed on detach, so
 * the Entry keeps no reference to the behavior afterwards.
 */
using Xamarin.Forms;

namespace Galdetec.App.Behaviors
{
    /// <inheritdoc />
    /// <summary>
    /// Behavior to receive only use numeric for entry
    /// </summary>
    public class NumericEntryBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is Entry entry && e.NewTextValue != null)
            {
                // A lone separator is replaced by "-" and handling stops, so it never reaches the
                // stripping step below.
                if (e.NewTextValue.Equals(".") || e.NewTextValue.Equals(","))
                {
                    entry.Text = "-";
                    return;
                }
            }

            if (sender is Entry entry1 && e.NewTextValue != null)
            {
                // Example: "12,5" becomes "125". Assigning Text raises TextChanged again, but that
                // pass finds no separator left to remove.
                entry1.Text = e.NewTextValue.Replace(".", string.Empty).Replace(",", string.Empty);
            }
        }
    }
}
