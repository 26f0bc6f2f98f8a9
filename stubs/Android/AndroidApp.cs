// Stand-in for the Android platform (called members only): Android.App (activities, services, notifications) and Android.Manifest.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Service.Notification;
using Android.Views;

namespace Android
{
    public sealed class Manifest : Java.Lang.Object
    {
        public Manifest()
        {
        }

        public sealed class Permission : Java.Lang.Object
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";

            public Permission()
            {
            }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ActivityAttribute()
        {
        }

        public string Label { get; set; }

        public string Theme { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public bool Exported { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute()
        {
        }

        public bool Exported { get; set; }

        public string Name { get; set; }

        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }

        public string DataMimeType { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    /// <summary>
    /// The application object; <see cref="Context"/> is the app-wide context every part of the
    /// app may use.
    /// </summary>
    public class Application : ContextWrapper
    {
        static readonly Lazy<Application> s_instance = new Lazy<Application>(() => new Application());

        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public static global::Android.Content.Context Context => s_instance.Value;

        public override global::Android.Content.Context ApplicationContext => s_instance.Value;
    }

    public class Activity : ContextThemeWrapper
    {
        readonly ActionBar _actionBar = new StandInActionBar();
        readonly Window _window = new StandInWindow();
        readonly LayoutInflater _layoutInflater;

        public Activity()
        {
            _layoutInflater = new StandInLayoutInflater(this);
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _layoutInflater = new StandInLayoutInflater(this);
        }

        internal ActivityState State { get; set; }

        public virtual Intent Intent { get; set; }

        public virtual ActionBar ActionBar => _actionBar;

        public virtual Window Window => _window;

        public virtual LayoutInflater LayoutInflater => _layoutInflater;

        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => State == ActivityState.Destroyed;

        public virtual Application Application => (Application)Application.Context;

        internal bool RecentsScreenshotEnabled { get; private set; } = true;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>
        /// Back closes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            ActivityHost.ScheduleFinish(this);
        }

        /// <summary>
        /// The stand-in grants every request: the result arrives on the UI thread, all granted.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // In this stub no dialog appears and the user is never asked. On Android the system
            // asks the user, who may deny any of the permissions. The call is also recorded.
            RecordedCalls.Add("requestPermissions " + string.Join(",", permissions ?? Array.Empty<string>()));
            var granted = (permissions ?? Array.Empty<string>()).Select(p => Permission.Granted).ToArray();
            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted));
        }

        public virtual void SetRecentsScreenshotEnabled(bool enabled)
        {
            // In this stub the flag is only stored. On Android it decides whether the system keeps
            // a screenshot of the activity for the recents screen.
            RecentsScreenshotEnabled = enabled;
        }

        internal void PerformCreate(Bundle state)
        {
            OnCreate(state);
            State = ActivityState.Created;
        }

        internal void PerformStart()
        {
            OnStart();
            State = ActivityState.Started;
        }

        internal void PerformRestart()
        {
            OnRestart();
        }

        internal void PerformResume()
        {
            OnResume();
            State = ActivityState.Resumed;
        }

        internal void PerformPause()
        {
            OnPause();
            State = ActivityState.Paused;
        }

        internal void PerformStop()
        {
            OnStop();
            State = ActivityState.Stopped;
        }

        internal void PerformDestroy()
        {
            OnDestroy();
            State = ActivityState.Destroyed;
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        sealed class StandInActionBar : ActionBar
        {
        }

        sealed class StandInWindow : Window
        {
        }

        sealed class StandInLayoutInflater : LayoutInflater
        {
            public StandInLayoutInflater(global::Android.Content.Context context)
                : base(context)
            {
            }
        }
    }

    internal enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    /// <summary>
    /// A dialog on the screen (an alert or an action sheet of the app), as the host sees it. It
    /// stays open until one of its buttons is tapped (ActivityHost.TapDialogButton).
    /// </summary>
    public sealed class ShownDialog
    {
        readonly Action<string> _tapped;

        internal ShownDialog(string title, string message, IReadOnlyList<string> buttons, Action<string> tapped)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
            _tapped = tapped;
        }

        public string Title { get; }

        /// <summary>
        /// Null for an action sheet.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The button texts: an alert's accept, then its cancel; an action sheet's buttons, then
        /// its destruction and cancel (each only when there is one).
        /// </summary>
        public IReadOnlyList<string> Buttons { get; }

        internal void Tap(string button)
        {
            _tapped(button);
        }
    }

    /// <summary>
    /// Plays the Android system for a console host: launches activities, drives their lifecycle
    /// on the UI thread (Looper.MainLooper), keeps the back stack and the open dialogs, starts
    /// services, and holds the device settings (folders, package, API level). Call it from any
    /// thread.
    /// </summary>
    public static class ActivityHost
    {
        static readonly object s_lock = new object();
        static readonly List<Activity> s_stack = new List<Activity>();
        static readonly Dictionary<Type, Service> s_services = new Dictionary<Type, Service>();
        static readonly Dictionary<string, Java.Lang.Object> s_systemServices = new Dictionary<string, Java.Lang.Object>();
        static readonly List<ShownDialog> s_dialogs = new List<ShownDialog>();
        static int s_startId;
        static string s_dataDirectory;

        /// <summary>
        /// Root of the device's storage: files/, shared_prefs/ and sdcard/ are made under it.
        /// Defaults to TEMP/galdetec-android; set it before the app starts (e.g. a fresh folder per
        /// test).
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                lock (s_lock)
                {
                    if (s_dataDirectory == null)
                    {
                        s_dataDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galdetec-android");
                    }
                    System.IO.Directory.CreateDirectory(s_dataDirectory);
                    // Environment.SpecialFolder.Personal, the app's own area where it keeps its
                    // database, is $HOME/Documents here and is reported only once it exists.
                    var home = System.Environment.GetEnvironmentVariable("HOME");
                    if (!string.IsNullOrEmpty(home))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(home, "Documents"));
                    }
                    return s_dataDirectory;
                }
            }
            set
            {
                lock (s_lock)
                {
                    s_dataDirectory = value;
                }
            }
        }

        /// <summary>
        /// The folder whose files are the APK assets; defaults to the program's Assets folder.
        /// </summary>
        public static string AssetsDirectory { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");

        public static string PackageName { get; set; } = "galdetec.ongest.com";

        /// <summary>
        /// The package's versionName; it must parse as System.Version for the app's migrations.
        /// </summary>
        public static string VersionName { get; set; } = "1.0.0";

        /// <summary>
        /// The API level reported by Build.VERSION.SdkInt.
        /// </summary>
        public static int SdkInt { get; set; } = 33;

        /// <summary>
        /// Managed app configuration returned by the RestrictionsManager.
        /// </summary>
        public static Bundle ApplicationRestrictions { get; } = new Bundle();

        /// <summary>
        /// Raised on the UI thread each time an activity reaches the resumed state.
        /// </summary>
        public static event Action<Activity> ActivityResumed;

        /// <summary>
        /// Raised on the UI thread each time a dialog opens.
        /// </summary>
        public static event Action<ShownDialog> DialogShown;

        /// <summary>
        /// The dialog on top of the screen (null when none is open).
        /// </summary>
        public static ShownDialog Dialog
        {
            get
            {
                lock (s_lock)
                {
                    return s_dialogs.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// The user taps the button with this text on the dialog on top, on the UI thread: the
        /// dialog closes and the app gets that button as its answer.
        /// </summary>
        public static void TapDialogButton(string text)
        {
            Looper.MainLooper.Invoke(() =>
            {
                var dialog = Dialog;
                if (dialog == null || !dialog.Buttons.Contains(text))
                {
                    throw new InvalidOperationException("No dialog on screen has the button \"" + text + "\".");
                }
                lock (s_lock)
                {
                    s_dialogs.Remove(dialog);
                }
                dialog.Tap(text);
            });
        }

        /// <summary>
        /// The activity on top of the back stack (null when none is alive).
        /// </summary>
        public static Activity CurrentActivity
        {
            get
            {
                lock (s_lock)
                {
                    return s_stack.LastOrDefault();
                }
            }
        }

        public static IReadOnlyList<Activity> Activities
        {
            get
            {
                lock (s_lock)
                {
                    return s_stack.ToArray();
                }
            }
        }

        /// <summary>
        /// The activity class marked [Activity(MainLauncher = true)] in the assembly.
        /// </summary>
        public static Type FindMainLauncher(System.Reflection.Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute), false);
                if (attribute != null && attribute.MainLauncher && typeof(Activity).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Launches an activity as the launcher does (action MAIN, category LAUNCHER unless an
        /// intent is given): on the UI thread it is created, started and resumed, and the call
        /// returns it. Activities it starts follow on the UI thread; use
        /// Looper.MainLooper.WaitForIdle to wait for them.
        /// </summary>
        public static Activity Launch(Type activityType, Intent intent = null)
        {
            if (intent == null)
            {
                intent = new Intent(Application.Context, activityType);
                intent.SetAction(Intent.ActionMain);
            }
            else if (intent.ComponentType == null)
            {
                intent.ComponentType = activityType;
            }
            // On a device the app's documents folder (MyDocuments) always exists.
            System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolderOption.DoNotVerify));
            return Looper.MainLooper.Invoke(() => LaunchOnUiThread(activityType, intent));
        }

        /// <summary>
        /// Single lifecycle steps for a host that drives an activity itself. Each runs on the UI
        /// thread; a step that does not apply (e.g. Start after the activity finished) is skipped.
        /// </summary>
        public static void Create(Activity activity, Bundle savedInstanceState = null)
        {
            Looper.MainLooper.Invoke(() =>
            {
                lock (s_lock)
                {
                    if (!s_stack.Contains(activity))
                    {
                        s_stack.Add(activity);
                    }
                }
                if (activity.State == ActivityState.Initialized)
                {
                    activity.PerformCreate(savedInstanceState);
                    if (activity.IsFinishing)
                    {
                        DestroyAndRemove(activity);
                    }
                }
            });
        }

        public static void Start(Activity activity)
        {
            Looper.MainLooper.Invoke(() =>
            {
                if (!activity.IsFinishing && (activity.State == ActivityState.Created || activity.State == ActivityState.Stopped))
                {
                    if (activity.State == ActivityState.Stopped)
                    {
                        activity.PerformRestart();
                    }
                    activity.PerformStart();
                }
            });
        }

        public static void Resume(Activity activity)
        {
            Looper.MainLooper.Invoke(() =>
            {
                if (!activity.IsFinishing && (activity.State == ActivityState.Started || activity.State == ActivityState.Paused))
                {
                    ResumeOnUiThread(activity);
                }
            });
        }

        public static void Pause(Activity activity)
        {
            Looper.MainLooper.Invoke(() =>
            {
                if (activity.State == ActivityState.Resumed)
                {
                    activity.PerformPause();
                }
            });
        }

        public static void Stop(Activity activity)
        {
            Looper.MainLooper.Invoke(() =>
            {
                if (activity.State == ActivityState.Resumed)
                {
                    activity.PerformPause();
                }
                if (activity.State == ActivityState.Paused || activity.State == ActivityState.Started)
                {
                    activity.PerformStop();
                }
            });
        }

        public static void Destroy(Activity activity)
        {
            Looper.MainLooper.Invoke(() => DestroyAndRemove(activity));
        }

        /// <summary>
        /// The user leaves the app (home button): the top activity is paused and stopped.
        /// </summary>
        public static void MoveToBackground()
        {
            var top = CurrentActivity;
            if (top != null)
            {
                Stop(top);
            }
        }

        /// <summary>
        /// The system ends the app's process: the timers Xamarin.Forms started stop, the local
        /// broadcast receivers are dropped and its dialogs close.
        /// </summary>
        public static void EndProcess()
        {
            (Xamarin.Forms.Device.PlatformServices as Xamarin.Forms.Platform.Android.AndroidPlatformServices)?.StopTimers();
            AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.EndProcess();
            lock (s_lock)
            {
                s_dialogs.Clear();
            }
        }

        /// <summary>
        /// The user comes back: the top activity is restarted, started and resumed.
        /// </summary>
        public static void MoveToForeground()
        {
            var top = CurrentActivity;
            if (top != null)
            {
                Start(top);
                Resume(top);
            }
        }

        /// <summary>
        /// The back button: OnBackPressed of the top activity, on the UI thread.
        /// </summary>
        public static void PressBack()
        {
            Looper.MainLooper.Invoke(() => CurrentActivity?.OnBackPressed());
        }

        public static void SendActivityResult(Activity activity, int requestCode, Result resultCode, Intent data)
        {
            Looper.MainLooper.Invoke(() => activity.PerformActivityResult(requestCode, resultCode, data));
        }

        internal static void StartActivity(Context from, Intent intent)
        {
            if (intent == null)
            {
                throw new ArgumentNullException(nameof(intent));
            }
            var type = intent.ComponentType;
            // In this stub an intent that does not name an activity class, such as an implicit one
            // another app would handle, is only recorded and logged, so nothing opens. On Android
            // such an intent goes to a matching app, and startActivity throws
            // ActivityNotFoundException when none matches.
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                RecordedCalls.Add("startActivity " + intent);
                Console.WriteLine("I/ActivityHost: no activity here handles " + intent);
                return;
            }
            Looper.MainLooper.Post(() => LaunchOnUiThread(type, intent));
        }

        internal static void ShowDialog(ShownDialog dialog)
        {
            Looper.MainLooper.Post(() =>
            {
                lock (s_lock)
                {
                    s_dialogs.Add(dialog);
                }
                DialogShown?.Invoke(dialog);
            });
        }

        internal static void ScheduleFinish(Activity activity)
        {
            Looper.MainLooper.Post(() =>
            {
                if (activity.State == ActivityState.Destroyed)
                {
                    return;
                }
                var wasTop = CurrentActivity == activity;
                DestroyAndRemove(activity);
                var next = CurrentActivity;
                if (wasTop && next != null && next.State != ActivityState.Resumed)
                {
                    if (next.State == ActivityState.Stopped)
                    {
                        next.PerformRestart();
                        next.PerformStart();
                    }
                    ResumeOnUiThread(next);
                }
            });
        }

        static Activity LaunchOnUiThread(Type type, Intent intent)
        {
            var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute), false);
            var previous = CurrentActivity;
            if (previous != null && previous.GetType() == type && attribute?.LaunchMode == LaunchMode.SingleTop && !previous.IsFinishing)
            {
                previous.PerformNewIntent(intent);
                return previous;
            }
            if (previous != null && previous.State == ActivityState.Resumed)
            {
                previous.PerformPause();
            }

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            lock (s_lock)
            {
                s_stack.Add(activity);
            }
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
            }
            if (!activity.IsFinishing)
            {
                ResumeOnUiThread(activity);
            }
            if (activity.IsFinishing)
            {
                DestroyAndRemove(activity);
                if (previous != null && previous.State == ActivityState.Paused && !previous.IsFinishing)
                {
                    ResumeOnUiThread(previous);
                }
                return activity;
            }

            if (previous != null && previous.State != ActivityState.Destroyed)
            {
                var previousAttribute = (ActivityAttribute)Attribute.GetCustomAttribute(previous.GetType(), typeof(ActivityAttribute), false);
                if (previous.IsFinishing || previousAttribute?.NoHistory == true)
                {
                    DestroyAndRemove(previous);
                }
                else if (previous.State == ActivityState.Paused)
                {
                    previous.PerformStop();
                }
            }
            return activity;
        }

        static void ResumeOnUiThread(Activity activity)
        {
            activity.PerformResume();
            ActivityResumed?.Invoke(activity);
        }

        static void DestroyAndRemove(Activity activity)
        {
            if (activity.State == ActivityState.Resumed)
            {
                activity.PerformPause();
            }
            if (activity.State == ActivityState.Paused || activity.State == ActivityState.Started)
            {
                activity.PerformStop();
            }
            if (activity.State != ActivityState.Destroyed)
            {
                activity.PerformDestroy();
            }
            lock (s_lock)
            {
                s_stack.Remove(activity);
            }
        }

        /// <summary>
        /// A started service is made once (OnCreate) and gets OnStartCommand for each start, on
        /// the UI thread.
        /// </summary>
        internal static ComponentName StartService(Intent intent)
        {
            var type = intent?.ComponentType;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
            {
                RecordedCalls.Add("startService " + intent);
                return null;
            }
            Looper.MainLooper.Post(() =>
            {
                Service service;
                bool created = false;
                lock (s_lock)
                {
                    if (!s_services.TryGetValue(type, out service))
                    {
                        service = (Service)Activator.CreateInstance(type);
                        s_services[type] = service;
                        created = true;
                    }
                }
                if (created)
                {
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, System.Threading.Interlocked.Increment(ref s_startId));
            });
            return new ComponentName(PackageName, type.FullName);
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            lock (s_lock)
            {
                if (s_systemServices.TryGetValue(name ?? string.Empty, out var existing))
                {
                    return existing;
                }
                Java.Lang.Object service;
                switch (name)
                {
                    case global::Android.Content.Context.ActivityService:
                        service = new ActivityManager();
                        break;
                    case global::Android.Content.Context.LayoutInflaterService:
                        service = new StandInInflater();
                        break;
                    case global::Android.Content.Context.NotificationService:
                        service = new NotificationManager();
                        break;
                    case global::Android.Content.Context.RestrictionsService:
                        service = new RestrictionsManager();
                        break;
                    case global::Android.Content.Context.LocationService:
                        service = new global::Android.Locations.LocationManager();
                        break;
                    // Only the five names above give a service in this stub. Any other name gives
                    // null, including services that Android does provide, such as the connectivity
                    // manager.
                    default:
                        return null;
                }
                s_systemServices[name] = service;
                return service;
            }
        }

        sealed class StandInInflater : LayoutInflater
        {
            public StandInInflater()
                : base(Application.Context)
            {
            }
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public ActivityManager()
        {
        }

        /// <summary>
        /// Memory figures of this process's machine.
        /// </summary>
        public virtual void GetMemoryInfo(MemoryInfo outInfo)
        {
            var info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            outInfo.AvailMem = Math.Max(0, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
            // In this stub the figures come from the .NET runtime's view of the host machine's
            // memory, and LowMemory is always false. On Android the system sets LowMemory when it
            // considers memory low.
            outInfo.LowMemory = false;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public MemoryInfo()
            {
            }

            public long AvailMem { get; set; }

            public long TotalMem { get; set; }

            public bool LowMemory { get; set; }
        }
    }

    /// <summary>
    /// Keeps what the app sets on it.
    /// </summary>
    public abstract class ActionBar : Java.Lang.Object
    {
        protected ActionBar()
        {
        }

        public virtual string Title { get; set; }

        public virtual View CustomView { get; private set; }

        public virtual int Icon { get; private set; }

        /// <summary>
        /// SetBackgroundDrawable, the SetDisplay… setters, SetHomeAsUpIndicator and
        /// SetHomeButtonEnabled keep nothing in this stub, while on Android they change how the
        /// action bar looks and behaves. Only Title, SetCustomView and SetIcon are kept.
        /// </summary>
        public virtual void SetBackgroundDrawable(Drawable d)
        {
        }

        public virtual void SetCustomView(View view, LayoutParams layoutParams)
        {
            CustomView = view;
        }

        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public virtual void SetDisplayShowCustomEnabled(bool showCustom)
        {
        }

        public virtual void SetDisplayShowHomeEnabled(bool showHome)
        {
        }

        public virtual void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }

        public virtual void SetHomeAsUpIndicator(int resId)
        {
        }

        public virtual void SetHomeButtonEnabled(bool enabled)
        {
        }

        public virtual void SetIcon(int resId)
        {
            Icon = resId;
        }

        public class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams([GeneratedEnum] GravityFlags gravity)
            {
                Gravity = gravity;
            }

            public GravityFlags Gravity { get; }
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2,
    }

    public enum NotificationImportance
    {
        High = 4,
    }

    public enum NotificationVisibility
    {
        Public = 1,
    }

    public enum NotificationGroupAlertBehavior
    {
        Summary = 1,
        Children = 2,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 67108864,
        CancelCurrent = 268435456,
    }

    /// <summary>
    /// What a tap on a notification does; <see cref="Send"/> plays the tap.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly global::Android.Content.Context _context;

        public PendingIntent()
        {
        }

        PendingIntent(global::Android.Content.Context context, Intent intent)
        {
            _context = context;
            Intent = intent;
        }

        public Intent Intent { get; }

        public static PendingIntent GetActivity(global::Android.Content.Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
        {
            // In this stub requestCode and flags are ignored, and every call makes a new
            // PendingIntent. On Android they decide whether a matching existing one is reused,
            // updated or cancelled, as with CancelCurrent.
            return new PendingIntent(context, intent);
        }

        public void Send()
        {
            if (Intent != null)
            {
                ActivityHost.StartActivity(_context ?? Application.Context, Intent);
            }
        }
    }

    public sealed class Notification : Java.Lang.Object
    {
        public Notification()
        {
        }

        public string ChannelId { get; internal set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public string Group { get; internal set; }

        public bool IsGroupSummary { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public override string ToString()
        {
            return (IsGroupSummary ? "[summary] " : string.Empty) + Title + ": " + Text;
        }

        public abstract class Style : Java.Lang.Object
        {
            protected Style()
            {
            }
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle()
            {
            }

            public string Text { get; private set; }

            public virtual BigTextStyle BigText(string cs)
            {
                Text = cs;
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            public Builder(global::Android.Content.Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            /// <summary>
            /// SetSmallIcon, SetColor, SetAutoCancel, SetGroupAlertBehavior and SetStyle keep
            /// nothing in this stub, so a built Notification carries none of them. A tapped
            /// notification is never removed, and a big-text style set through SetStyle is lost.
            /// </summary>
            public virtual Builder SetSmallIcon(Icon icon)
            {
                return this;
            }

            public virtual Builder SetColor(int argb)
            {
                return this;
            }

            public virtual Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public virtual Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public virtual Builder SetAutoCancel(bool autoCancel)
            {
                return this;
            }

            public virtual Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public virtual Builder SetGroupSummary(bool isGroupSummary)
            {
                _notification.IsGroupSummary = isGroupSummary;
                return this;
            }

            public virtual Builder SetGroupAlertBehavior([GeneratedEnum] NotificationGroupAlertBehavior groupAlertBehavior)
            {
                return this;
            }

            public virtual Builder SetGroup(string groupKey)
            {
                _notification.Group = groupKey;
                return this;
            }

            public virtual Builder SetStyle(Style style)
            {
                return this;
            }

            public virtual Notification Build()
            {
                return _notification;
            }
        }
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, [GeneratedEnum] NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public int LightColor { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        /// <summary>
        /// EnableLights, EnableVibration and SetVibrationPattern store nothing in this stub, while
        /// on Android they become settings of the channel.
        /// </summary>
        public void EnableLights(bool lights)
        {
        }

        public void EnableVibration(bool vibration)
        {
        }

        public void SetVibrationPattern(long[] vibrationPattern)
        {
        }
    }

    /// <summary>
    /// The status bar: posted notifications are kept (by id), printed and recorded.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        readonly object _lock = new object();
        readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();
        readonly SortedDictionary<int, Notification> _active = new SortedDictionary<int, Notification>();

        public NotificationManager()
        {
        }

        public virtual void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_lock)
            {
                // In this stub a channel whose id is already known is left exactly as first
                // created. On Android, creating it again updates the existing channel's name and
                // description.
                if (!_channels.ContainsKey(channel.Id))
                {
                    _channels[channel.Id] = channel;
                }
            }
        }

        public virtual void Notify(int id, Notification notification)
        {
            lock (_lock)
            {
                // In this stub no permission is checked, so every notification is kept and
                // printed. On recent API levels Android does not show notifications unless
                // POST_NOTIFICATIONS has been granted. As on Android, a second Notify with the
                // same id replaces the first.
                _active[id] = notification;
            }
            RecordedCalls.Add("notify " + id + " " + notification);
            Console.WriteLine("I/Notification: " + notification);
        }

        public virtual StatusBarNotification[] GetActiveNotifications()
        {
            lock (_lock)
            {
                return _active.Select(pair => new StatusBarNotification(pair.Key, pair.Value)).ToArray();
            }
        }
    }
}
