/*
 * Keeps the list's view model as the behavior's binding context and runs LoadMoreCommand when the
 * item that is currently last in ItemsSource appears. The two list events are subscribed on attach
 * and removed on detach.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Galdetec.App.Behaviors
{
    /// <summary>
    /// Runs LoadMoreCommand when the last item of the list's ItemsSource appears. The behaviour
    /// shares the list's binding context, so LoadMoreCommand binds like the list's own properties.
    /// </summary>
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(InfiniteScrollBehavior), null);

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            // Behaviors do not inherit the binding context of the element they are attached to. It
            // is therefore copied here, and again on every change, so that a LoadMoreCommand
            // binding has a source.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            // The same two handlers are removed so that a detached behavior no longer runs the
            // command.
            bindable.BindingContextChanged -= OnListBindingContextChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            base.OnDetachingFrom(bindable);
        }

        private void OnListBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((ListView)sender).BindingContext;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = ((ListView)sender).ItemsSource as IEnumerable;
            // The whole source is enumerated on every appearing item. Example: with 20 items, item
            // 20 appears and matches, so the command runs; once it appends 20 more, only item 40
            // triggers the next run. CanExecute lets the view model refuse while a load is
            // pending.
            if (items != null && Equals(items.Cast<object>().LastOrDefault(), e.Item) && LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }
    }
}
