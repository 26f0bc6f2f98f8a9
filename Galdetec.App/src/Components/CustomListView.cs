/*
 * Chooses a ListView caching strategy by runtime platform: Android recycles cells and templates,
 * and every other platform keeps one cell per item, unless the caller passes its own strategy.
 */
using CachingStrategySystem = Xamarin.Forms.ListViewCachingStrategy;

namespace Galdetec.App.Components
{
    public class CustomListView : Xamarin.Forms.ListView
    {
        public CustomListView() : base(GetCachingStrategy())
        {

        }

        public CustomListView(CachingStrategySystem cachingStrategy) : base(cachingStrategy)
        {
        }

        /// <summary>
        /// This method is static because it runs in the base constructor call, before the instance
        /// exists.
        /// </summary>
        static CachingStrategySystem GetCachingStrategy()
        {
            var platform = Xamarin.Forms.Device.RuntimePlatform;
            switch (platform)
            {
                case "Android":
                    return CachingStrategySystem.RecycleElementAndDataTemplate;
                case "iOS":
                    return CachingStrategySystem.RetainElement;
                default:
                    return CachingStrategySystem.RetainElement;
            }
        }
    }
}
