/*
 * Contract for a string-keyed store of views, with typed lookup, insertion and a flush method.
 */
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public interface IFastCellCache
    {
        void FlushAllCaches();
        T Get<T>(string key) where T : View;
        void Add(string key, View cell);
    }
}
