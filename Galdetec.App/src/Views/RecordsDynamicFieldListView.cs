/*
 * Shows one RecordValueView row for each record in a bound ObservableCollection, stacked with no
 * spacing or padding. When Records is replaced, the static property callback passes the old and
 * new collections to the instance method. That method unhooks the old collection's
 * CollectionChanged event, hooks the new one and rebuilds every row. Later changes inside the
 * collection arrive through the CollectionChanged handler, which adds, removes or rebuilds rows.
 * Each row's BindingContext is its record, and Remove uses that to find the row.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.Views.DynamicFields;
using Xamarin.Forms;

namespace Galdetec.App.Views
{
    public class RecordsDynamicFieldListView : ContentView
    {
        /// <summary>
        /// Sole child of this view; it holds the rows, built in collection order, and rows added
        /// later go at the end.
        /// </summary>
        private readonly StackLayout list = new StackLayout();
        public RecordsDynamicFieldListView()
        {
            Padding = 0;
            list.Spacing = 0;
            list.Padding = 0;
            Content = list;
        }

        /// <summary>
        /// The property starts as null, and the callback runs when the value changes, whether by
        /// binding or by SetValue.
        /// </summary>
        public static readonly BindableProperty RecordsProperty = BindableProperty.Create("Records"
            , typeof(ObservableCollection<RecordValueViewModel>), typeof(RecordsDynamicFieldListView), null
            , propertyChanged: DynamicFieldRecordChanged);

        public ObservableCollection<RecordValueViewModel> Records
        {
            get => (ObservableCollection<RecordValueViewModel>)this.GetValue(RecordsProperty);
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same instance returns early and leaves the event wiring as it is.
                if (Equals(Records, value))
                {
                    return;
                }

                this.SetValue(RecordsProperty, value);
                this.OnPropertyChanged(nameof(Records));
            }
        }

        private static void DynamicFieldRecordChanged(BindableObject bo, object oldVal, object newVal)
        {
            // The callback is registered only for this type, so any other owner is rejected.
            if (bo is RecordsDynamicFieldListView s == false)
            {
                throw new InvalidOperationException();
            }

            // The instance method runs when either side is a collection, so setting null after a
            // collection still clears the rows.
            if (oldVal != null && oldVal is ObservableCollection<RecordValueViewModel> || newVal != null && newVal is ObservableCollection<RecordValueViewModel>)
                s.DynamicFieldRecordChanged((ObservableCollection<RecordValueViewModel>)oldVal, (ObservableCollection<RecordValueViewModel>)newVal);
        }

        private void DynamicFieldRecordChanged(ObservableCollection<RecordValueViewModel> oldval, ObservableCollection<RecordValueViewModel> newval)
        {
            if (oldval != null)
            {
                // Unhooking stops the replaced collection from changing these rows and from
                // holding a reference to this view.
                oldval.CollectionChanged -= DynamicFieldRecordCollectionContentsChanged;
            }

            if (newval == null)
            {
                // With no collection bound, the view shows no rows.
                list.Children.Clear();
                return;
            }

            // The handler is hooked before the rows are built, so each later change is applied on
            // top of this build.
            newval.CollectionChanged += DynamicFieldRecordCollectionContentsChanged;

            list.Children.Clear();

            // A collection of three records gives three rows in the same order.
            foreach (var vm in newval)
            {
                var view = new RecordValueView
                {
                    BindingContext = vm
                };
                list.Children.Add(view);
            }
        }

        /// <summary>
        /// Add and Remove change single rows, and Reset rebuilds them all. Any other action leaves them as they are.
        /// </summary>
        private void DynamicFieldRecordCollectionContentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    // Only the first entry of NewItems becomes a row, and it is appended after the
                    // existing rows.
                    var vm = (RecordValueViewModel)e.NewItems[0];

                    var view = new RecordValueView()
                    {
                        BindingContext = vm
                    };
                    
                    list.Children.Add(view);
                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                {
                    var vm = (RecordValueViewModel)e.OldItems[0];

                    // The row is found by comparing its BindingContext by reference with the
                    // removed record, and if no row matches, nothing changes.
                    var view = list.Children.FirstOrDefault(v => v.BindingContext == vm);

                    if (view != null)
                    {
                        list.Children.Remove(view);
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Reset:
                {
                    list.Children.Clear();

                    // The sender is the collection that raised the event, so the rows are rebuilt
                    // from its current contents.
                    foreach (var vm in (ObservableCollection<RecordValueViewModel>)sender)
                    {
                        list.Children.Add(new RecordValueView
                        {
                            BindingContext = vm
                        });
                    }
                    break;
                }
            }
        }
    }
}
