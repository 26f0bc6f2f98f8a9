/*
 * Keeps a toolbar item's visibility in sync with its parent ContentPage by adding the item to the
 * page's ToolbarItems when visible and removing it when hidden. Visibility changes go through the
 * bindable property's change callback into OnIsVisibleChanged, which does nothing unless the
 * parent is a ContentPage. The constructor runs the same handler again after a short delay,
 * because a new item has no parent yet. Position orders a shown item among the other positioned
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class ExtendedToolbarItem : ToolbarItem
    {
        public ExtendedToolbarItem()
        {
            // The property defaults to false, so this assignment fires the change callback, but
            // with no parent yet the callback returns at once.
            IsVisible = true;
            InitVisibility();
        }

        private int? _position;
        private List<ExtendedToolbarItem> FullList;

        
        async void InitVisibility()
        {
            // Waiting 100 ms lets the item be attached to a page before visibility is applied; if
            // there is still no parent by then, this pass also does nothing.
            await Task.Delay(100);
            OnIsVisibleChanged(this, false,IsVisible);
        }
        
        public int? Position
        {
            get { return _position; }
            set
            {
                if (_position == value) return;
                _position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        public static BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool),
                typeof(ExtendedToolbarItem),
                false,
                propertyChanged: (bindable, oldvalue, newvalue) => OnIsVisibleChanged(bindable, (bool)oldvalue, (bool)newvalue),
                defaultBindingMode: BindingMode.OneWay
                );

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set
            {
                if (IsVisible == value) return;
                SetValue(IsVisibleProperty, value);
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        private static void OnIsVisibleChanged(BindableObject bindable, bool oldvalue, bool newvalue)
        {
            var item = bindable as ExtendedToolbarItem;
            if (item.Parent == null)
                return;
            var parent = item.Parent as ContentPage;
            if (parent == null)
                return;
            // Only Primary items are compared, both for the membership check and for ordering.
            var items = parent.ToolbarItems.Where(x => x.Order == ToolbarItemOrder.Primary).ToList();
            if (newvalue)
            {
                if (!items.Contains(item))
                {
                    if (item.Position != null)
                    {
                        bool isadded = false;
                        // If no larger Position is found, the item is appended at the end.
                        int index = parent.ToolbarItems.Count;
                        // Takes the first primary item whose Position is greater: with positions 1
                        // and 3 present, inserting 2 lands before 3. A null Position on either
                        // side makes the comparison false, so it is skipped.
                        foreach (var i in items.OfType<ExtendedToolbarItem>())
                        {
                            if (item.Position < i.Position && !isadded)

                            {
                                index = parent.ToolbarItems.IndexOf(i);

                                isadded = true;
                            }
                        }

                        parent.ToolbarItems.Insert(index, item);
                    }
                    else
                        parent.ToolbarItems.Add(item);
                }
            }
            else
            {
                if (items.Contains(item))
                    parent.ToolbarItems.Remove(item);
            }
        }
    }
}
