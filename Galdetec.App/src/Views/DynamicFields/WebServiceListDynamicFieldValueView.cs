/*
 * Shows one ValueView row for each item of a bindable ObservableCollection<ValueViewModel>,
 * stacked with no spacing or padding. Assigning Values fires the static property-changed callback.
 * That callback hands off to the instance handler, which moves the CollectionChanged subscription
 * from the old collection to the new one and rebuilds the rows. Later edits to the collection
 * update the rows in place: an add appends a row, a remove drops the row bound to the removed
 * item, and any other action rebuilds every row.
 */
using System;
using Xamarin.Forms;
using Galdetec.App.ViewModels.NavigationParameters;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Galdetec.App.Views.DynamicFields
{
    public class WebServiceListDynamicFieldValueView : ContentView
    {
        /// <summary>
        /// Holds one ValueView per collection item and is the whole content of this view.
        /// </summary>
        private readonly StackLayout _list = new StackLayout();

        public static readonly BindableProperty ValuesProperty = BindableProperty.Create(
            propertyName: "Values",
            returnType: typeof(ObservableCollection<ValueViewModel>),
            declaringType: typeof(WebServiceDynamicFieldView),
            defaultValue: default(ObservableCollection<ValueViewModel>),
            propertyChanged: DynamicFieldChanged);

        public WebServiceListDynamicFieldValueView()
        {
            Padding = new Thickness(0);
            _list.Spacing = 0;
            _list.Padding = new Thickness(0);
            Content = _list;
        }

        public ObservableCollection<ValueViewModel> Values
        {
            get => (ObservableCollection<ValueViewModel>)GetValue(ValuesProperty);
            set
            {
                // Assigning the collection that is already set returns early, so neither SetValue
                // nor the extra change notification runs.
                if (Equals(Values, value))
                {
                    return;
                }
                SetValue(ValuesProperty, value);
                OnPropertyChanged(nameof(Values));
            }
        }

        /// <summary>
        /// This static callback is the one registered with BindableProperty.Create. It casts the
        /// bindable object back to this view and passes the old and new values to the instance
        /// overload.
        /// </summary>
        private static void DynamicFieldChanged(BindableObject bo, object oldVal, object newVal)
        {
            var view = bo as WebServiceListDynamicFieldValueView;

            if (view == null)
            {
                throw new InvalidOperationException();
            }

            // This runs when either side is a collection, such as null to a collection or a
            // collection to null.
            if (oldVal is ObservableCollection<ValueViewModel> || newVal is ObservableCollection<ValueViewModel>)
            {
                view.DynamicFieldChanged((ObservableCollection<ValueViewModel>)oldVal, (ObservableCollection<ValueViewModel>)newVal);
            }
        }

        /// <summary>
        /// Unsubscribing from the old collection first keeps its later edits from changing these
        /// rows.
        /// </summary>
        private void DynamicFieldChanged(ObservableCollection<ValueViewModel> oldval, ObservableCollection<ValueViewModel> newval)
        {
            if (oldval != null)
            {
                oldval.CollectionChanged -= DynamicFieldCollectionContentsChanged;
            }
            if (newval == null)
            {
                _list.Children.Clear();
                return;
            }
            newval.CollectionChanged += DynamicFieldCollectionContentsChanged;
            // The rows are cleared before the new ones are added, so rows from the previous
            // collection do not stay on screen.
            _list.Children.Clear();
            foreach (var item in newval)
            {
                var entryView = new ValueView() { BindingContext = item };
                _list.Children.Add(entryView);
            }
        }

        private void DynamicFieldCollectionContentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ValueViewModel vm;
            View ev;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Only the first new item is read, and it becomes one row whose
                        // BindingContext is that item.
                        vm = (ValueViewModel)e.NewItems[0];
                        _list.Children.Add(new ValueView() { BindingContext = vm });
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        vm = (ValueViewModel)e.OldItems[0];
                        // Rows are matched by reference to the removed view model. If no row
                        // matches, the list is left unchanged.
                        ev = _list.Children.FirstOrDefault(v => v.BindingContext == vm);

                        if (ev != null)
                        {
                            _list.Children.Remove(ev);
                        }
                        break;
                    }
                default:
                    {
                        // Reset, Replace and Move rebuild the rows from the collection.
                        _list.Children.Clear();
                        // The sender is the collection that raised the event, which is the one
                        // subscribed in DynamicFieldChanged.
                        foreach (var item in (ObservableCollection<ValueViewModel>)sender)
                        {
                            _list.Children.Add(new ValueView() { BindingContext = item });
                        }
                        break;
                    }
            }
        }
    }
}
