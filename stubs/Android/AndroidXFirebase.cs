// Stand-in for the Android platform (called members only): AndroidX (JobIntentService, NotificationCompat, SplashScreen, LocalBroadcastManager), Firebase and Android.Gms.Tasks.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace AndroidX.Core.App
{
    /// <summary>
    /// Work enqueued for a service class runs on a background thread, one item at a time in
    /// order, on one instance of the service made for the first item.
    /// </summary>
    public abstract class JobIntentService : Service
    {
        static readonly object s_lock = new object();
        static readonly Dictionary<Type, Worker> s_workers = new Dictionary<Type, Worker>();

        protected JobIntentService()
        {
        }

        /// <summary>
        /// The jobId is ignored in this stub, while the real class uses it to identify the job it
        /// schedules with JobScheduler on newer Android versions.
        /// </summary>
        public static void EnqueueWork(Context context, Java.Lang.Class cls, int jobId, Intent work)
        {
            if (cls?.ManagedType == null || !typeof(JobIntentService).IsAssignableFrom(cls.ManagedType))
            {
                throw new ArgumentException("Not a JobIntentService class", nameof(cls));
            }
            Worker worker;
            lock (s_lock)
            {
                if (!s_workers.TryGetValue(cls.ManagedType, out worker))
                {
                    worker = new Worker(cls.ManagedType);
                    s_workers[cls.ManagedType] = worker;
                }
            }
            worker.Enqueue(work);
        }

        protected abstract void OnHandleWork(Intent intent);

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        sealed class Worker
        {
            readonly Type _type;
            readonly object _lock = new object();
            System.Threading.Tasks.Task _tail = System.Threading.Tasks.Task.CompletedTask;
            JobIntentService _service;

            public Worker(Type type)
            {
                _type = type;
            }

            public void Enqueue(Intent work)
            {
                lock (_lock)
                {
                    _tail = _tail.ContinueWith(_ => Run(work), System.Threading.Tasks.TaskScheduler.Default);
                }
            }

            void Run(Intent work)
            {
                try
                {
                    // The instance made here is kept for the life of the process and never gets
                    // OnDestroy. The real service is destroyed once its queue runs empty and is
                    // created again for later work.
                    if (_service == null)
                    {
                        _service = (JobIntentService)Activator.CreateInstance(_type);
                        _service.OnCreate();
                    }
                    _service.OnHandleWork(work);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("E/JobIntentService: " + _type.FullName + ": " + ex);
                }
            }
        }
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public NotificationCompat()
        {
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

            public Builder(Context context)
            {
            }

            /// <summary>
            /// The small icon, color, sound, vibration, auto-cancel and style setters ignore their
            /// arguments in this stub, while the real builder stores them in the notification it
            /// builds.
            /// </summary>
            public virtual Builder SetSmallIcon(int icon)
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

            public virtual Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public virtual Builder SetSound(Android.Net.Uri sound)
            {
                return this;
            }

            public virtual Builder SetVibrate(long[] pattern)
            {
                return this;
            }

            public virtual Builder SetAutoCancel(bool autoCancel)
            {
                return this;
            }

            public virtual Builder SetStyle(Style style)
            {
                return this;
            }

            /// <summary>
            /// Every Build call returns the same Notification object here, whereas the real builder
            /// makes a new notification on each call.
            /// </summary>
            public virtual Notification Build()
            {
                return _notification;
            }
        }
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public class DrawableCompat : Java.Lang.Object
    {
        public DrawableCompat()
        {
        }
    }
}

namespace AndroidX.Core.SplashScreen
{
    /// <summary>
    /// Nothing is drawn; the keep-on-screen condition is kept so a host may ask it.
    /// </summary>
    public sealed class SplashScreen : Java.Lang.Object
    {
        public SplashScreen()
        {
        }

        public IKeepOnScreenCondition KeepOnScreenCondition { get; private set; }

        public static SplashScreen InstallSplashScreen(Activity activity)
        {
            RecordedCalls.Add("SplashScreen.installSplashScreen " + activity?.GetType().Name);
            return new SplashScreen();
        }

        public void SetKeepOnScreenCondition(IKeepOnScreenCondition condition)
        {
            KeepOnScreenCondition = condition;
        }

        public interface IKeepOnScreenCondition : IJavaObject
        {
            bool ShouldKeepOnScreen();
        }
    }
}

namespace AndroidX.LocalBroadcastManager.Content
{
    /// <summary>
    /// In-process broadcasts: a sent intent reaches each receiver registered for its action, on
    /// the UI thread, after SendBroadcast returns.
    /// </summary>
    public class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager s_instance = new LocalBroadcastManager();
        readonly object _lock = new object();
        readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> _receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        public LocalBroadcastManager()
        {
        }

        public static LocalBroadcastManager GetInstance(Context context)
        {
            return s_instance;
        }

        public virtual void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_lock)
            {
                _receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
        }

        public virtual bool SendBroadcast(Intent intent)
        {
            var targets = new List<BroadcastReceiver>();
            lock (_lock)
            {
                foreach (var pair in _receivers)
                {
                    // Receivers are matched only on the intent's action, while the real manager
                    // matches the whole IntentFilter, including data type, scheme and categories.
                    if (pair.Value.HasAction(intent?.Action))
                    {
                        targets.Add(pair.Key);
                    }
                }
            }
            foreach (var receiver in targets)
            {
                Looper.MainLooper.Post(() => receiver.OnReceive(Android.App.Application.Context, intent));
            }
            return targets.Count > 0;
        }

        /// <summary>
        /// The process ends: the receivers its code registered go with it.
        /// </summary>
        internal static void EndProcess()
        {
            lock (s_instance._lock)
            {
                s_instance._receivers.Clear();
            }
        }
    }
}

namespace Android.Gms.Tasks
{
    /// <summary>
    /// A Play services task; the stand-in's tasks are complete and successful when returned.
    /// </summary>
    public abstract class Task : Java.Lang.Object
    {
        protected Task()
        {
        }

        /// <summary>
        /// This is always true here, whereas a real task reports its actual state, which may be
        /// still running or failed.
        /// </summary>
        public virtual bool IsComplete => true;

        public virtual bool IsSuccessful => true;

        internal static Task Completed()
        {
            return new CompletedTask();
        }

        sealed class CompletedTask : Task
        {
        }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task AsAsync(this Android.Gms.Tasks.Task task)
        {
            // This returns an already-completed task whatever the Play services task holds, so a
            // failure never surfaces as an exception the way it does when the real task is
            // awaited.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp s_instance;

        public FirebaseApp()
        {
        }

        public static FirebaseApp InitializeApp(Context context)
        {
            if (s_instance == null)
            {
                s_instance = new FirebaseApp();
                RecordedCalls.Add("FirebaseApp.initializeApp");
            }
            return s_instance;
        }
    }
}

namespace Firebase.Iid
{
    /// <summary>
    /// The device's push token: made once and kept in the stand-in's preferences until deleted.
    /// </summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        const string PrefsName = "com.google.firebase.iid";
        const string TokenKey = "token";
        static readonly FirebaseInstanceId s_instance = new FirebaseInstanceId();

        public FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance => s_instance;

        public virtual string Token
        {
            get
            {
                var preferences = Android.App.Application.Context.GetSharedPreferences(PrefsName, FileCreationMode.Private);
                lock (s_instance)
                {
                    var token = preferences.GetString(TokenKey, null);
                    // A token is made synchronously on the first read in this stub, while the real
                    // property may return null until Firebase has fetched one.
                    if (token == null)
                    {
                        token = "standin-" + Guid.NewGuid().ToString("N");
                        using (var editor = preferences.Edit())
                        {
                            editor.PutString(TokenKey, token);
                            editor.Commit();
                        }
                    }
                    return token;
                }
            }
        }

        public virtual void DeleteInstanceId()
        {
            var preferences = Android.App.Application.Context.GetSharedPreferences(PrefsName, FileCreationMode.Private);
            lock (s_instance)
            {
                using (var editor = preferences.Edit())
                {
                    editor.Remove(TokenKey);
                    editor.Commit();
                }
            }
        }
    }

    public class FirebaseInstanceIdService : Service
    {
        public FirebaseInstanceIdService()
        {
        }

        public virtual void OnTokenRefresh()
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        static readonly FirebaseMessaging s_instance = new FirebaseMessaging();
        readonly HashSet<string> _topics = new HashSet<string>();

        public FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance => s_instance;

        public IReadOnlyCollection<string> Topics
        {
            get
            {
                lock (_topics)
                {
                    return new List<string>(_topics);
                }
            }
        }

        public virtual Android.Gms.Tasks.Task SubscribeToTopic(string topic)
        {
            lock (_topics)
            {
                _topics.Add(topic);
            }
            RecordedCalls.Add("FirebaseMessaging.subscribeToTopic " + topic);
            return Android.Gms.Tasks.Task.Completed();
        }

        public virtual Android.Gms.Tasks.Task UnsubscribeFromTopic(string topic)
        {
            lock (_topics)
            {
                _topics.Remove(topic);
            }
            RecordedCalls.Add("FirebaseMessaging.unsubscribeFromTopic " + topic);
            return Android.Gms.Tasks.Task.Completed();
        }
    }

    public class FirebaseMessagingService : Service
    {
        static readonly Dictionary<Type, FirebaseMessagingService> s_services = new Dictionary<Type, FirebaseMessagingService>();

        public FirebaseMessagingService()
        {
        }

        /// <summary>
        /// Delivers a message as FCM does: to the app's service declared for
        /// com.google.firebase.MESSAGING_EVENT (made once), on a worker thread.
        /// </summary>
        public static System.Threading.Tasks.Task Deliver(RemoteMessage message)
        {
            FirebaseMessagingService service;
            lock (s_services)
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == typeof(FirebaseMessagingService).Assembly.GetName().Name)).SelectMany(a => a.GetTypes())
                    .First(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract
                        && ((IntentFilterAttribute)Attribute.GetCustomAttribute(t, typeof(IntentFilterAttribute)))?.Actions.Contains("com.google.firebase.MESSAGING_EVENT") == true);
                if (!s_services.TryGetValue(type, out service))
                {
                    service = (FirebaseMessagingService)Activator.CreateInstance(type);
                    s_services[type] = service;
                    service.OnCreate();
                }
            }
            RecordedCalls.Add("FirebaseMessaging.deliver " + string.Join(",", message.Data.Keys));
            return System.Threading.Tasks.Task.Run(() => service.OnMessageReceived(message));
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage()
        {
            Data = new Dictionary<string, string>();
        }

        RemoteMessage(string to, IDictionary<string, string> data)
        {
            To = to;
            Data = new Dictionary<string, string>(data);
        }

        public string To { get; }

        public IDictionary<string, string> Data { get; }

        public class Builder : Java.Lang.Object
        {
            readonly string _to;
            readonly Dictionary<string, string> _data = new Dictionary<string, string>();

            public Builder(string to)
            {
                _to = to;
            }

            public Builder AddData(string key, string value)
            {
                _data[key] = value;
                return this;
            }

            public RemoteMessage Build()
            {
                return new RemoteMessage(_to, _data);
            }
        }
    }
}
