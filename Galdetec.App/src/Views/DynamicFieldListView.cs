/*
 * Shows one view per dynamic field in a bound collection, stacked vertically. Each view is made by
 * an IDynamicFieldViewFactory resolved from the Autofac container. Replacing DynamicFields moves
 * the CollectionChanged subscription to the new collection and rebuilds all rows through the
 * factory. Later Add, Remove and Reset notifications update the rows, with each Add and Remove
 * handling only its first item. Because every row comes from the factory, the factory must be set
 * before any fields arrive.
 */
namespace Galdetec.App.Views
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    using Autofac;

    using Galdetec.App.Core.Infrastructure.Ioc;
    using Galdetec.App.ViewModels.DynamicFields;

    using Xamarin.Forms;

    public class DynamicFieldListView : ContentView, IContainerHost
    {
        /// <summary>
        /// Assigned only in SetContainer; while it is null, building any row throws
        /// NullReferenceException.
        /// </summary>
        private IDynamicFieldViewFactory _factory;
        private readonly StackLayout list = new StackLayout();

        public DynamicFieldListView()
        {
            Bootstrapper.InjectContainerToHost(this);
            this.list.Spacing = 0;
            this.list.Padding = new Thickness(0);
            this.Content = this.list;
        }

        /// <summary>
        /// Autofac's Resolve throws if no IDynamicFieldViewFactory is registered.
        /// </summary>
        void IContainerHost.SetContainer(IContainer container)
        {
            this._factory = container.Resolve<IDynamicFieldViewFactory>();
        }

        public static readonly BindableProperty DynamicFieldsProperty = BindableProperty.Create(
                propertyName: "DynamicFields",
                returnType: typeof(ObservableCollection<DynamicFieldViewModel>),
                declaringType: typeof(DynamicFieldListView),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: DynamicFieldChanged);

        public ObservableCollection<DynamicFieldViewModel> DynamicFields
        {
            get => (ObservableCollection<DynamicFieldViewModel>)this.GetValue(DynamicFieldsProperty);
            set
            {
                if (Equals(this.DynamicFields, value))
                {
                    return;
                }

                this.SetValue(DynamicFieldsProperty, value);
                this.OnPropertyChanged(nameof(this.DynamicFields));
            }
        }

        /// <summary>
        /// Throws for any other owner type and skips changes from null to null; otherwise the cast
        /// values go to the instance method.
        /// </summary>
        private static void DynamicFieldChanged(BindableObject bo, object oldVal, object newVal)
        {
            if (bo is DynamicFieldListView vm == false)
            {
                throw new InvalidOperationException();
            }

            if ((oldVal != null && oldVal is ObservableCollection<DynamicFieldViewModel>) || (newVal != null && newVal is ObservableCollection<DynamicFieldViewModel>))
            {
                vm.DynamicFieldChanged(
                    (ObservableCollection<DynamicFieldViewModel>)oldVal,
                    (ObservableCollection<DynamicFieldViewModel>)newVal);
            }
        }

        /// <summary>
        /// Detaches from the old collection before touching the rows, so its later changes are
        /// ignored; a null new value just empties the list.
        /// </summary>
        private void DynamicFieldChanged(ObservableCollection<DynamicFieldViewModel> oldval, ObservableCollection<DynamicFieldViewModel> newval)
        {
            if (oldval != null)
            {
                oldval.CollectionChanged -= this.DynamicFieldCollectionContentsChanged;
            }

            if (newval == null)
            {
                this.list.Children.Clear();
                return;
            }

            newval.CollectionChanged += this.DynamicFieldCollectionContentsChanged;

            this.list.Children.Clear();
            foreach (var dynamicfield in newval)
            {
                // CreateView returns null for a view model type that none of its tests matches.
                var view = this._factory.CreateView(dynamicfield);
                this.list.Children.Add(view);
            }
        }

        private void DynamicFieldCollectionContentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Only NewItems[0] is shown, and it goes to the end of the list whatever
                        // index the notification carries.
                        var vm = (DynamicFieldViewModel)e.NewItems[0];
                        this.list.Children.Add(this._factory.CreateView(vm));
                        break;
                    }

                case NotifyCollectionChangedAction.Remove:
                    {
                        var vm = (DynamicFieldViewModel)e.OldItems[0];
                        // The factory sets each view's BindingContext to its view model, so this
                        // reference match finds the row made for the removed field.
                        var view = this.list.Children.FirstOrDefault(v => v.BindingContext == vm);
                        if (view != null)
                        {
                            this.list.Children.Remove(view);
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Reset:
                    {
                        this.list.Children.Clear();
                        foreach (var dynamicfield in (ObservableCollection<DynamicFieldViewModel>)sender)
                        {
                            this.list.Children.Add(this._factory.CreateView(dynamicfield));
                        }

                        break;
                    }
            }
        }
    }
}
