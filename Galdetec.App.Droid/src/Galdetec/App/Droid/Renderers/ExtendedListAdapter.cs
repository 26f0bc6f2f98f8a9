/*
 * ArrayAdapter behind the toolbar dropdown. It shows each ToolbarItem's Text, and a tap on a row
 * runs that item's Command with its CommandParameter and removes the list from its parent, closing
 * the dropdown.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using APP = Android.App;
using Color = Android.Graphics.Color;
using View = Android.Views.View;
using ListView = Android.Widget.ListView;

namespace Galdetec.App.Droid.Renderers
{
    public class ExtendedListAdapter : ArrayAdapter<string>
    {
        private readonly List<string> _names;
        private readonly List<ToolbarItem> _secondaryItems;

        /// <summary>
        /// The names and items lists share one order, so a row position picks the same item in
        /// both.
        /// </summary>
        public ExtendedListAdapter(Context context, List<ToolbarItem> secondaryItems) : base(context, Resource.Layout.list_row, secondaryItems.Select(x => x.Text).ToList())
        {
            _secondaryItems = secondaryItems;
            _names = _secondaryItems.Select(x => x.Text).ToList();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row is inflated on every call. The toolbar renderer's OnLayout also calls this
            // to measure row heights.
            View row = (APP.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.list_row, null, true);
            TextView textView = (TextView)row.FindViewById(Resource.Id.list_textview);
            textView.Text = _names.ElementAt(position);
            textView.VerticalScrollBarEnabled = false;

            textView.Click += (object sender, System.EventArgs args) =>
            {
                var viewText = sender as TextView;
                var list = textView.Parent as ListView;
                var vg = list.Parent as ViewGroup;
                // The item index comes from the position argument this row was created for.
                var pos = position;
                // Runs the command first, then detaches the list so the dropdown closes after the
                // action.
                _secondaryItems[pos].Command.Execute(_secondaryItems[pos].CommandParameter);
                vg.RemoveView(list);
            };
            return row;
        }
    }
}
