/*
 * Shows one CombinedRecordValueView row per record in a bound collection, stacked vertically with
 * no spacing or padding. When Records is replaced, the static property-changed callback forwards
 * to an instance method. That method moves the CollectionChanged subscription from the old
 * collection to the new one and rebuilds every row. After that, the collection's own notifications
 * add, remove or rebuild rows, and each row takes its record as BindingContext.
 */
namespace Galdetec.App.Views
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    using global::Galdetec.App.ViewModels.DynamicFields;
    using global::Galdetec.App.ViewModels.NavigationParameters;
    using global::Galdetec.App.Views.DynamicFields;

    using Xamarin.Forms;

    public class CombinedRecordsDynamicFieldListView : ContentView
    {
        /// <summary>
        /// Every change to this property, whether from the setter or a binding, runs the static
        /// callback below, which keeps the rows and the collection subscription in step.
        /// </summary>
        public static readonly BindableProperty RecordsProperty = BindableProperty.Create(
                propertyName: "Records",
                returnType: typeof(ObservableCollection<CombinedRecordValueViewModel>),
                declaringType: typeof(CombinedRecordsDynamicFieldListView),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: DynamicFieldRecordCollectionContentsChanged);

        /// <summary>
        /// Holds the rows, and its children are the only state that mirrors the records; it is
        /// cleared before any full rebuild.
        /// </summary>
        private readonly StackLayout _list = new StackLayout();

        public CombinedRecordsDynamicFieldListView()
        {
            this.Padding = new Thickness(0);
            this._list.Spacing = 0;
            this._list.Padding = new Thickness(0);
            this.Content = this._list;
        }

        public ObservableCollection<CombinedRecordValueViewModel> Records
        {
            get => (ObservableCollection<CombinedRecordValueViewModel>)this.GetValue(RecordsProperty);
            set
            {
                if (Equals(this.Records, value))
                {
                    return;
                }

                this.SetValue(RecordsProperty, value);
                this.OnPropertyChanged(nameof(this.Records));
            }
        }

        #region Handlers

        /// <summary>
        /// This callback is registered on RecordsProperty and throws if it runs for any other owner
        /// type. It forwards only when at least one value is a record collection, so a change from
        /// null to null does nothing.
        /// </summary>
        private static void DynamicFieldRecordCollectionContentsChanged(BindableObject bo, object oldVal, object newVal)
        {
            if (bo is CombinedRecordsDynamicFieldListView vm == false)
            {
                throw new System.InvalidOperationException();
            }

            if ((oldVal != null && oldVal is ObservableCollection<CombinedRecordValueViewModel>) || (newVal != null && newVal is ObservableCollection<CombinedRecordValueViewModel>))
            {
                vm.DynamicFieldRecordCollectionContentsChanged(
                    (ObservableCollection<CombinedRecordValueViewModel>)oldVal,
                    (ObservableCollection<CombinedRecordValueViewModel>)newVal);
            }
        }

        /// <summary>
        /// Unsubscribing first means later edits to a replaced collection no longer touch the rows.
        /// For example, replacing a collection of 3 records with one of 2 detaches the first
        /// collection, clears the 3 rows and builds 2.
        /// </summary>
        private void DynamicFieldRecordCollectionContentsChanged(ObservableCollection<CombinedRecordValueViewModel> oldVal, ObservableCollection<CombinedRecordValueViewModel> newVal)
        {
            if (oldVal != null)
            {
                oldVal.CollectionChanged -= this.DynamicFieldRecordCollectionContentsChanged;
            }

            // A null collection leaves the view empty and subscribed to nothing.
            if (newVal == null)
            {
                this._list.Children.Clear();
                return;
            }

            newVal.CollectionChanged += this.DynamicFieldRecordCollectionContentsChanged;

            this._list.Children.Clear();
            foreach (var record in newVal)
            {
                var recordValueView = new DynamicFields.CombinedRecordValueView
                {
                    BindingContext = record
                };

                this._list.Children.Add(recordValueView);
            }
        }

        /// <summary>
        /// Handles Add and Remove, only for the first item in each notification, and rebuilds all
        /// rows on Reset. Other actions leave the rows as they are.
        /// </summary>
        private void DynamicFieldRecordCollectionContentsChanged(object sender, NotifyCollectionChangedEventArgs notification)
        {
            switch (notification.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Only the first new item gets a row, and it is appended at the end
                        // whatever index the notification carries, so Insert(0, r) shows r last.
                        var vm = (CombinedRecordValueViewModel)notification.NewItems[0];
                        this._list.Children.Add(new DynamicFields.CombinedRecordValueView { BindingContext = vm });
                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        var vm = (CombinedRecordValueViewModel)notification.OldItems[0];
                        // The row is found by comparing each BindingContext by reference with the
                        // removed record; if none matches, nothing is removed.
                        var view = this._list.Children.FirstOrDefault(v => v.BindingContext == vm);
                        if (view != null)
                        {
                            this._list.Children.Remove(view);
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Reset:
                    {
                        this._list.Children.Clear();
                        // sender is the subscribed collection; after Clear() it is empty, so the
                        // rebuild leaves no rows.
                        foreach (var record in (ObservableCollection<CombinedRecordValueViewModel>)sender)
                        {
                            this._list.Children.Add(new DynamicFields.CombinedRecordValueView { BindingContext = record });
                        }

                        break;
                    }
            }
        }

        #endregion
    }
}
