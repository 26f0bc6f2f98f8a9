using System.Collections.Generic;
using Android.Views;
using Galdetec.App.Components;
using AView = Android.Views.View;

namespace Galdetec.App.Droid.Renderers
{
    /// <summary>
    /// The cells FastCellRenderer has built, per list, so a recycled native row gets the new
    /// item's binding context instead of a new cell; and Forms views kept by key.
    /// </summary>
    public class FastCellCache : IFastCellCache
    {
        public static FastCellCache Instance { get; } = new FastCellCache();

        private readonly Dictionary<ViewGroup, CachedData> _cachedDataByList = new Dictionary<ViewGroup, CachedData>();
        private readonly Dictionary<string, Xamarin.Forms.View> _viewsByKey = new Dictionary<string, Xamarin.Forms.View>();

        private FastCellCache()
        {
        }

        public CachedData GetCellCache(ViewGroup list)
        {
            if (!_cachedDataByList.TryGetValue(list, out var cachedData))
            {
                cachedData = new CachedData();
                _cachedDataByList[list] = cachedData;
            }
            return cachedData;
        }

        public void FlushAllCaches()
        {
            foreach (var cachedData in _cachedDataByList.Values)
            {
                cachedData.Reset();
            }
            _cachedDataByList.Clear();
            _viewsByKey.Clear();
        }

        public T Get<T>(string key) where T : Xamarin.Forms.View
        {
            return _viewsByKey.TryGetValue(key, out var view) ? view as T : null;
        }

        public void Add(string key, Xamarin.Forms.View cell)
        {
            _viewsByKey[key] = cell;
        }

        public class CachedData
        {
            private readonly Dictionary<AView, FastCell> _cellsByView = new Dictionary<AView, FastCell>();

            public bool IsCached(AView view)
            {
                return _cellsByView.ContainsKey(view);
            }

            // OriginalBindingContext keeps the item the cell was built for.
            public void CacheCell(FastCell cell, AView view)
            {
                cell.OriginalBindingContext = cell.BindingContext;
                _cellsByView[view] = cell;
            }

            // The cell that owns the native row shows the item of newCell from now on.
            public void RecycleCell(AView view, FastCell newCell)
            {
                var cachedCell = _cellsByView[view];
                cachedCell.BindingContext = newCell.BindingContext;
            }

            public void Reset()
            {
                _cellsByView.Clear();
            }
        }
    }
}
