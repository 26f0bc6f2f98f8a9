// Stand-in for the Android platform (called members only): Plugin.CurrentActivity, kept up to date from the stand-in's activity lifecycle.
using System;
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Activity activity, Bundle bundle);
    }

    public class CrossCurrentActivity
    {
        static readonly Lazy<ICurrentActivity> s_current = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());

        public CrossCurrentActivity()
        {
        }

        public static ICurrentActivity Current => s_current.Value;

        /// <summary>
        /// After Init, Activity follows the activity last resumed.
        /// </summary>
        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            WeakReference<Activity> _activity;
            bool _tracking;

            public Activity Activity
            {
                get
                {
                    return _activity != null && _activity.TryGetTarget(out var activity) ? activity : null;
                }
                set
                {
                    _activity = value == null ? null : new WeakReference<Activity>(value);
                }
            }

            public void Init(Activity activity, Bundle bundle)
            {
                Activity = activity;
                if (!_tracking)
                {
                    _tracking = true;
                    // Only resumed activities update Activity in this stub; the plugin also
                    // follows created and started activities.
                    ActivityHost.ActivityResumed += resumed => Activity = resumed;
                }
            }
        }
    }
}
