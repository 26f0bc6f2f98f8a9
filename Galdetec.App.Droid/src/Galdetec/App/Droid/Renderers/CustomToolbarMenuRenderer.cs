/*
 * Page renderer used for every ContentPage that replaces the page's secondary toolbar items with a
 * dropdown. When the element changes, secondary items are taken off the page and kept. When the
 * page is attached, one primary "more" item is added whose command shows or hides a ListView of
 * those items. OnLayout sizes the open list and pins it to the top right of the page. On
 * Appearing, a page with more than two toolbar items has all of them folded into one such "more"
 * item.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Java.Lang;
using Android.Views.Animations;
using Color = Android.Graphics.Color;
using APP = Android.App;
using Android.Content.PM;
using Rg.Plugins.Popup.Pages;
using Android.Graphics.Drawables;
using Galdetec.App.Components;
using Rg.Plugins.Popup.Services;
using Galdetec.App.Droid.Renderers;
using Xamarin.Forms.Platform.Android.AppCompat;
using AndroidX.Core.Graphics.Drawable;
using ListView = Android.Widget.ListView;

[assembly: ExportRenderer(typeof(ContentPage), typeof(CustomToolbarMenuRenderer))]
namespace Galdetec.App.Droid.Renderers
{
    public class CustomToolbarMenuRenderer : PageRenderer
    {
        /// <summary>
        /// Secondary items taken off the page, shown later in the dropdown.
        /// </summary>
        private List<ToolbarItem> _secondaryItems;
        /// <summary>
        /// Set after the first attach so a reattach does not add a second "more" item.
        /// </summary>
        private bool _isRendered = false;
        /// <summary>
        /// The dropdown list; null until the first tap, then kept and shown or hidden by adding or
        /// removing it.
        /// </summary>
        private ListView _table = null;

        public CustomToolbarMenuRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {

            if (e.NewElement is ContentPage page)
            {
                // ToList copies the items first, so removing them from the live ToolbarItems
                // collection does not change the sequence being enumerated.
                _secondaryItems = page.ToolbarItems.Where(i => i.Order == ToolbarItemOrder.Secondary).ToList();
                _secondaryItems.ForEach(t => page.ToolbarItems.Remove(t));
                page.Appearing += Page_Appearing;
            }
            base.OnElementChanged(e);
        }

        protected override void OnAttachedToWindow()
        {
            var page = (ContentPage)Element;

            if (_secondaryItems != null && _secondaryItems.Any() && !_isRendered)
            {
                page.ToolbarItems.Add(BuildPrimaryToolbarItem(_secondaryItems));
            }
            _isRendered = true;

            base.OnAttachedToWindow();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                base.OnLayout(changed, l, t, r, b);

                // Layout is done only while the dropdown is attached, meaning it is open.
                if (_table != null && _table.Parent != null)
                {
                    var adapter = _table.Adapter;
                    var totalHeight = 0;

                    for (int i = 0; i < adapter.Count; i++)
                    {
                        // Each row is inflated and measured unconstrained (spec 0) to add up its
                        // natural height, so the list is exactly as tall as its rows.
                        var itemView = adapter.GetView(i, null, _table);
                        itemView.Measure(0, 0);
                        totalHeight += itemView.MeasuredHeight;
                    }

                    // The list width is 2.25/4 of the page width, and truncated. For example, a
                    // 1080-pixel page gives 607.
                    var width = (int)(2.25 * (r - l) / 4d);
                    int wspec = MeasureSpec.MakeMeasureSpec((int)width, MeasureSpecMode.Exactly);
                    int hspec = MeasureSpec.MakeMeasureSpec(totalHeight, MeasureSpecMode.Exactly);
                    _table.Measure(wspec, hspec);
                    // Right-aligned at the top: for a 1080-wide page the list spans x 473 to 1080.
                    _table.Layout(r - l - (int)width, 0, r - l, totalHeight);
                }
            }
            catch (System.Exception e)
            {
                // Layout errors are only logged, so the page still lays out without the dropdown.
                System.Console.WriteLine(e.Message);
            }
        }

        private void Page_Appearing(object sender, EventArgs e)
        {
            // For example, a page with three items ends up with one "more" item. Its count is then
            // 1, so later Appearing events leave it unchanged.
            if (sender is ContentPage page
            && page.ToolbarItems.Any()
            && page.ToolbarItems.Count > 2)
            {
                var items = page.ToolbarItems.ToList();
                page.ToolbarItems.Clear();
                page.ToolbarItems.Add(BuildPrimaryToolbarItem(items));
            }
        }

        /// <summary>
        /// The first call builds the list from the given items and adds it. Later calls toggle it:
        /// remove it if attached, add it if not. The adapter keeps the items from the first call.
        /// </summary>
        private void ToolClicked(List<ToolbarItem> toolbarItems)
        {
            if (_table == null)
            {
                _table = new ListView(Context)
                {
                    Adapter = new ExtendedListAdapter(Context, toolbarItems),
                    Clickable = true,
                    Enabled = true,
                    FastScrollEnabled = false,
                    VerticalScrollBarEnabled = false,
                    Elevation = 10f,
                    HorizontalScrollBarEnabled = false
                };

                _table.SetBackgroundResource(2131427399);
                _table.Divider = new ColorDrawable(Android.Graphics.Color.ParseColor("#E6E6E6"));
                _table.DividerHeight = 2;
                AddView(_table);
            }
            else
            {
                if (_table.Parent != null)
                {
                    ViewGroup.RemoveView(_table);
                }
                else
                {
                    AddView(_table);
                }
            }
        }

        /// <summary>
        /// The command captures this list, so each "more" item opens the items it was built from.
        /// </summary>
        private ToolbarItem BuildPrimaryToolbarItem(List<ToolbarItem> toolbarItems)
        {
            return new ToolbarItem()
            {
                Order = ToolbarItemOrder.Primary,
                Icon = "more.png",
                Priority = 1,
                Command = new Command(() => ToolClicked(toolbarItems))
            };
        }
    }
}
