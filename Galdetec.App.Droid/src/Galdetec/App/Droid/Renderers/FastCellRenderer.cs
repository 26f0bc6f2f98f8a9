/*
 * Renders FastCell items in a list while reusing native views that Android recycles. A per-parent
 * cache records which FastCell produced each native view. A recycled view the cache knows is
 * rebound to the new item. Any other item is rendered through a fresh FastCell copy, and the copy
 * and its view are then cached together.
 */
using Android.Content;
using Android.Views;
using Galdetec.App.Components;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using VisualElement = Xamarin.Forms.VisualElement;

namespace Galdetec.App.Droid.Renderers
{
    public class FastCellRenderer : ViewCellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            FastCellCache.CachedData cachedData = FastCellCache.Instance.GetCellCache(parent);

            FastCell fastCell = item as FastCell;

            AView targetView = convertView;

            // convertView is the recycled row, and only views earlier registered with CacheCell
            // can be rebound in place.
            if (targetView != null && cachedData.IsCached(targetView))
            {
                cachedData.RecycleCell(targetView, fastCell);
            }
            else
            {
                // A new instance of the item's runtime type is built through its parameterless
                // constructor, which that type must have, so the cached holder stays separate from
                // the list item. It copies the item's binding context and parent.
                var holder = (FastCell)Activator.CreateInstance(item.GetType());

                holder.BindingContext = item.BindingContext;
                holder.Parent = item.Parent;

                if (!holder.IsInitialized)
                {
                    holder.PrepareCell();
                }

                targetView = base.GetCellCore(holder, convertView, parent, context);

                cachedData.CacheCell(holder, targetView);
            }

            return targetView;
        }
    }
}
