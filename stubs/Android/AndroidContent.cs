// Stand-in for the Android platform (called members only): Android.Content, Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    /// <summary>
    /// What every context offers. Storage lives under ActivityHost.DataDirectory; system
    /// services are the stand-in's own; activities and services are started through
    /// ActivityHost on the UI thread.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string RestrictionsService = "restrictions";
        public const string LocationService = "location";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext => Application.Context;

        public virtual string PackageName => ActivityHost.PackageName;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual AssetManager Assets => new AssetManager(ActivityHost.AssetsDirectory);

        public virtual Resources Resources => Resources.Instance;

        public virtual Java.IO.File FilesDir
        {
            get
            {
                var path = Path.Combine(ActivityHost.DataDirectory, "files");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public virtual Java.IO.File CacheDir
        {
            get
            {
                var path = Path.Combine(ActivityHost.DataDirectory, "cache");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, [GeneratedEnum] FileCreationMode mode)
        {
            // The mode argument is ignored here. Android keeps preferences as XML, while this stub
            // keeps them as JSON through SharedPreferencesFile.Open.
            return SharedPreferencesFile.Open(name);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return ActivityHost.GetSystemService(name);
        }

        /// <summary>
        /// The stand-in grants every permission.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission)
        {
            return Permission.Granted;
        }

        public virtual void StartActivity(Intent intent)
        {
            ActivityHost.StartActivity(this, intent);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual ComponentName StartService(Intent service)
        {
            return ActivityHost.StartService(service);
        }

        /// <summary>
        /// System-wide broadcasts (e.g. the media scanner) have no receiver here; they are
        /// recorded.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
            RecordedCalls.Add("sendBroadcast " + intent);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName()
        {
        }

        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public override string ToString()
        {
            return "ComponentInfo{" + PackageName + "/" + ClassName + "}";
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// packageContext is ignored in this stub and only the Type is kept. Android builds a
        /// component name from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type ?? throw new ArgumentNullException(nameof(type));
        }

        /// <summary>
        /// The activity, service or receiver class the intent names, if any.
        /// </summary>
        public Type ComponentType { get; set; }

        public virtual string Action { get; set; }

        public virtual Android.Net.Uri Data { get; private set; }

        public virtual ClipData ClipData { get; set; }

        /// <summary>
        /// A copy of the extras, or null when there are none.
        /// </summary>
        public virtual Bundle Extras => _extras == null || _extras.IsEmpty ? null : new Bundle(_extras);

        public virtual Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public virtual Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public virtual Intent PutExtra(string name, string value)
        {
            ExtrasForWrite().PutString(name, value);
            return this;
        }

        public virtual Intent PutExtra(string name, bool value)
        {
            ExtrasForWrite().PutBoolean(name, value);
            return this;
        }

        public virtual Intent PutExtra(string name, int value)
        {
            ExtrasForWrite().PutInt(name, value);
            return this;
        }

        public virtual Intent PutExtras(Bundle extras)
        {
            ExtrasForWrite().PutAll(extras);
            return this;
        }

        public virtual string GetStringExtra(string name)
        {
            return _extras?.GetString(name);
        }

        public virtual bool GetBooleanExtra(string name, bool defaultValue)
        {
            return _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);
        }

        public virtual int GetIntExtra(string name, int defaultValue)
        {
            return _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        }

        Bundle ExtrasForWrite()
        {
            return _extras ?? (_extras = new Bundle());
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (ComponentType != null)
            {
                parts.Add("cmp=" + ComponentType.FullName);
            }
            if (_extras != null && !_extras.IsEmpty)
            {
                parts.Add("(has extras)");
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action)
        {
            _actions.Add(action);
        }

        public bool HasAction(string action)
        {
            return action != null && _actions.Contains(action);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> _items = new List<Item>();

        public ClipData()
        {
        }

        /// <summary>
        /// mimeTypes is dropped here, so no description is stored. Android keeps the types in the
        /// clip's ClipDescription.
        /// </summary>
        public ClipData(string label, string[] mimeTypes, Item item)
        {
            Label = label;
            AddItem(item);
        }

        public string Label { get; }

        public int ItemCount => _items.Count;

        /// <summary>
        /// resolver is ignored and the MIME type is always text/uri-list. Android first asks the
        /// resolver for the URI's type.
        /// </summary>
        public static ClipData NewUri(ContentResolver resolver, string label, Android.Net.Uri uri)
        {
            return new ClipData(label, new[] { "text/uri-list" }, new Item(uri));
        }

        public void AddItem(Item item)
        {
            _items.Add(item ?? throw new ArgumentNullException(nameof(item)));
        }

        public virtual Item GetItemAt(int index)
        {
            return _items[index];
        }

        public class Item : Java.Lang.Object
        {
            public Item()
            {
            }

            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public virtual Android.Net.Uri Uri { get; }
        }
    }

    /// <summary>
    /// Opens file: URIs from the local disk.
    /// </summary>
    public abstract class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new LocalContentResolver();

        protected ContentResolver()
        {
        }

        /// <summary>
        /// Only file: URIs and URIs without a scheme are read from the local disk. A content: or
        /// android.resource: URI, which Android can open, throws FileNotFoundException here.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }
            var path = uri.Scheme == "file" || uri.Scheme == null ? uri.Path : null;
            if (path == null || !File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(uri.ToString());
            }
            return File.OpenRead(path);
        }

        sealed class LocalContentResolver : ContentResolver
        {
        }
    }

    public class RestrictionEntry : Java.Lang.Object
    {
        public RestrictionEntry()
        {
        }

        public RestrictionEntry(string key, string selectedString)
        {
            Key = key;
            SelectedString = selectedString;
        }

        public virtual string Key { get; }

        public virtual string SelectedString { get; }
    }

    /// <summary>
    /// Managed app configuration: the keys and values of ActivityHost.ApplicationRestrictions
    /// (empty unless a host sets some).
    /// </summary>
    public class RestrictionsManager : Java.Lang.Object
    {
        public RestrictionsManager()
        {
        }

        public virtual Bundle ApplicationRestrictions => new Bundle(ActivityHost.ApplicationRestrictions);

        /// <summary>
        /// packageName is ignored. The entries are built from the current application restrictions,
        /// with each value as SelectedString. Android reads the restriction entries declared in the
        /// package's manifest instead.
        /// </summary>
        public virtual IList<RestrictionEntry> GetManifestRestrictions(string packageName)
        {
            var entries = new List<RestrictionEntry>();
            foreach (var key in ActivityHost.ApplicationRestrictions.KeySet())
            {
                entries.Add(new RestrictionEntry(key, ActivityHost.ApplicationRestrictions.GetString(key)));
            }
            return entries;
        }
    }

    public interface ISharedPreferences : IJavaObject
    {
        bool Contains(string key);

        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        bool Commit();
    }

    /// <summary>
    /// Preferences of one name, kept as a JSON object of strings in
    /// DataDirectory/shared_prefs/NAME.json; every context gets the same instance for a name.
    /// </summary>
    internal sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferencesFile> s_open = new Dictionary<string, SharedPreferencesFile>();

        readonly string _path;
        readonly object _lock = new object();
        Dictionary<string, string> _values;

        SharedPreferencesFile(string path)
        {
            _path = path;
            _values = Load(path);
        }

        public static SharedPreferencesFile Open(string name)
        {
            var folder = Path.Combine(ActivityHost.DataDirectory, "shared_prefs");
            var path = Path.GetFullPath(Path.Combine(folder, name + ".json"));
            lock (s_open)
            {
                if (!s_open.TryGetValue(path, out var file))
                {
                    file = new SharedPreferencesFile(path);
                    s_open[path] = file;
                }
                return file;
            }
        }

        public bool Contains(string key)
        {
            lock (_lock)
            {
                return key != null && _values.ContainsKey(key);
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (_lock)
            {
                return key != null && _values.TryGetValue(key, out var value) ? value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        static Dictionary<string, string> Load(string path)
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            var json = File.ReadAllText(path);
            return JsonSerializer.Deserialize<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
        }

        bool Apply(Dictionary<string, string> puts, HashSet<string> removes)
        {
            lock (_lock)
            {
                var next = new Dictionary<string, string>(_values);
                foreach (var key in removes)
                {
                    next.Remove(key);
                }
                foreach (var pair in puts)
                {
                    if (pair.Value == null)
                    {
                        next.Remove(pair.Key);
                    }
                    else
                    {
                        next[pair.Key] = pair.Value;
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                var temp = _path + ".tmp";
                // Write or move failures propagate as exceptions, and success always gives true.
                // Android's Commit reports a failed write by returning false.
                File.WriteAllText(temp, JsonSerializer.Serialize(next, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(temp, _path, true);
                _values = next;
                return true;
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile _file;
            readonly Dictionary<string, string> _puts = new Dictionary<string, string>();
            readonly HashSet<string> _removes = new HashSet<string>();

            public Editor(SharedPreferencesFile file)
            {
                _file = file;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _puts[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                _puts.Remove(key);
                _removes.Add(key);
                return this;
            }

            public bool Commit()
            {
                var done = _file.Apply(_puts, _removes);
                _puts.Clear();
                _removes.Clear();
                return done;
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public PackageInfo()
        {
        }

        public string PackageName { get; set; }

        public string VersionName { get; set; }
    }

    public abstract class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new LocalPackageManager();

        protected PackageManager()
        {
        }

        /// <summary>
        /// Knows one package: the app's own (ActivityHost.PackageName / VersionName).
        /// </summary>
        public virtual PackageInfo GetPackageInfo(string packageName, [GeneratedEnum] PackageInfoFlags flags)
        {
            // flags is ignored. An unknown package throws a plain Java.Lang.Exception carrying the
            // name, not PackageManager.NameNotFoundException as on Android.
            if (packageName != ActivityHost.PackageName)
            {
                throw new Java.Lang.Exception("NameNotFoundException: " + packageName);
            }
            return new PackageInfo
            {
                PackageName = ActivityHost.PackageName,
                VersionName = ActivityHost.VersionName,
            };
        }

        sealed class LocalPackageManager : PackageManager
        {
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// Assets are the files of a folder (ActivityHost.AssetsDirectory).
    /// </summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        readonly string _root;

        public AssetManager()
            : this(ActivityHost.AssetsDirectory)
        {
        }

        internal AssetManager(string root)
        {
            _root = root;
        }

        public string[] List(string path)
        {
            var folder = Path.Combine(_root, path ?? string.Empty);
            if (!Directory.Exists(folder))
            {
                return Array.Empty<string>();
            }
            var names = new List<string>();
            foreach (var entry in Directory.EnumerateFileSystemEntries(folder))
            {
                names.Add(Path.GetFileName(entry));
            }
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }

        public Stream Open(string fileName)
        {
            var path = Path.Combine(_root, fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return File.OpenRead(path);
        }
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
        }

        public Java.Util.Locale Locale { get; set; }
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public Resources()
        {
        }

        public virtual Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public virtual Configuration Configuration { get; private set; } = new Configuration();

        /// <summary>
        /// Boolean resources read false (e.g. isTablet: the stand-in is a phone).
        /// </summary>
        public virtual bool GetBoolean(int id)
        {
            // Every id gives false here, including ids that do not exist, which throw
            // Resources.NotFoundException on Android.
            return false;
        }

        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            // Always 0, which Android returns only when no resource matches, so every lookup reads
            // as not found.
            return 0;
        }

        public virtual void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
        {
            // metrics is ignored and a null config leaves the current one in place. Android also
            // applies the given display metrics.
            if (config != null)
            {
                Configuration = config;
            }
        }
    }
}
