// Stand-in for the Android platform (called members only): Android.OS (with the one UI thread, Looper.MainLooper), Android.Util, Android.Net, Android.Media, Android.Text, Android.Provider, Android.Service.Notification.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.OS
{
    /// <summary>
    /// The UI thread. Work posted to <see cref="MainLooper"/> runs on one dedicated thread, one
    /// item at a time in the order posted; that thread's SynchronizationContext posts back to it,
    /// so awaits on it continue on it. An exception thrown by posted work is written to the
    /// console as a fatal exception and raised through <see cref="UnhandledException"/>; the
    /// thread then goes on with the next item.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Lazy<Looper> s_main = new Lazy<Looper>(() => new Looper("main"), LazyThreadSafetyMode.ExecutionAndPublication);

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        int _pending;
        int _running;

        Looper(string name)
        {
            SynchronizationContext = new LooperSynchronizationContext(this);
            Thread = new Thread(Loop)
            {
                Name = name,
                IsBackground = true,
            };
            Thread.Start();
        }

        public static Looper MainLooper => s_main.Value;

        public static event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        public Thread Thread { get; }

        public bool IsCurrentThread => Thread.CurrentThread == Thread;

        public SynchronizationContext SynchronizationContext { get; }

        public void Post(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            Interlocked.Increment(ref _pending);
            _queue.Add(action);
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; an exception it throws is rethrown
        /// here. Called on the UI thread, it runs at once.
        /// </summary>
        public void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }
            if (IsCurrentThread)
            {
                return func();
            }
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim(false))
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception ex)
                    {
                        error = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>
        /// Runs an async function on the UI thread; the task completes when the function's task
        /// does.
        /// </summary>
        public Task<T> InvokeAsync<T>(Func<Task<T>> func)
        {
            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async () =>
            {
                try
                {
                    source.SetResult(await func());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
            });
            return source.Task;
        }

        public Task InvokeAsync(Func<Task> func)
        {
            return InvokeAsync<object>(async () =>
            {
                await func();
                return null;
            });
        }

        /// <summary>
        /// Waits until nothing is queued or running on the UI thread (timers not counted).
        /// Returns false on timeout. Must not be called on the UI thread.
        /// </summary>
        public bool WaitForIdle(TimeSpan timeout)
        {
            if (IsCurrentThread)
            {
                throw new InvalidOperationException("WaitForIdle cannot be called on the UI thread.");
            }
            var deadline = DateTime.UtcNow + timeout;
            var quietRounds = 0;
            while (DateTime.UtcNow < deadline)
            {
                if (Volatile.Read(ref _pending) == 0 && Volatile.Read(ref _running) == 0)
                {
                    if (++quietRounds >= 3)
                    {
                        return true;
                    }
                }
                else
                {
                    quietRounds = 0;
                }
                Thread.Sleep(10);
            }
            return false;
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref _running, 1);
                Interlocked.Decrement(ref _pending);
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref _running, 0);
                    if (SynchronizationContext.Current != SynchronizationContext)
                    {
                        SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
                    }
                }
            }
        }

        internal static void Report(Exception ex)
        {
            Console.Error.WriteLine("FATAL EXCEPTION: main" + System.Environment.NewLine + ex);
            UnhandledException?.Invoke(MainLooper, new UnhandledExceptionEventArgs(ex, false));
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                _looper.Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }
    }

    public enum BuildVersionCodes
    {
        Tiramisu = 33,
    }

    public class Build : Java.Lang.Object
    {
        public Build()
        {
        }

        public class VERSION : Java.Lang.Object
        {
            public VERSION()
            {
            }

            /// <summary>
            /// The API level the stand-in reports (Android.App.ActivityHost.SdkInt, 33 unless set).
            /// </summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Android.App.ActivityHost.SdkInt;
        }

        /// <summary>
        /// The stand-in is a release build signed with release keys unless set otherwise
        /// ("test-keys" makes it report a rooted build).
        /// </summary>
        public static string Tags { get; set; } = "release-keys";
    }

    /// <summary>
    /// A string-keyed map of values carried by intents and saved state.
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
            {
                PutAll(other);
            }
        }

        public ICollection<string> KeySet()
        {
            lock (_values)
            {
                return new List<string>(_values.Keys);
            }
        }

        public bool ContainsKey(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public bool IsEmpty
        {
            get
            {
                lock (_values)
                {
                    return _values.Count == 0;
                }
            }
        }

        public void PutAll(Bundle other)
        {
            if (other == null)
            {
                return;
            }
            foreach (var pair in other.Entries())
            {
                Put(pair.Key, pair.Value);
            }
        }

        public void PutString(string key, string value)
        {
            Put(key, value);
        }

        public void PutBoolean(string key, bool value)
        {
            Put(key, value);
        }

        public void PutInt(string key, int value)
        {
            Put(key, value);
        }

        public void Remove(string key)
        {
            lock (_values)
            {
                _values.Remove(key);
            }
        }

        public string GetString(string key)
        {
            return Get(key) as string;
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return Get(key) is bool value ? value : defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            return Get(key) is int value ? value : defaultValue;
        }

        public byte[] GetByteArray(string key)
        {
            return Get(key) as byte[];
        }

        internal object Get(string key)
        {
            lock (_values)
            {
                return key != null && _values.TryGetValue(key, out var value) ? value : null;
            }
        }

        internal void Put(string key, object value)
        {
            lock (_values)
            {
                _values[key] = value;
            }
        }

        internal KeyValuePair<string, object>[] Entries()
        {
            lock (_values)
            {
                return new List<KeyValuePair<string, object>>(_values).ToArray();
            }
        }
    }

    /// <summary>
    /// Device storage folders, all under Android.App.ActivityHost.DataDirectory/sdcard.
    /// </summary>
    public class Environment : Java.Lang.Object
    {
        public Environment()
        {
        }

        public static Java.IO.File DataDirectory => new Java.IO.File(Android.App.ActivityHost.DataDirectory);

        public static string DirectoryDcim => "DCIM";

        public static string DirectoryDocuments => "Documents";

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = Path.Combine(Android.App.ActivityHost.DataDirectory, "sdcard");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = string.IsNullOrEmpty(type) ? ExternalStorageDirectory.Path : Path.Combine(ExternalStorageDirectory.Path, type);
            return new Java.IO.File(path);
        }
    }

    /// <summary>
    /// Figures of the disk that holds the path, in 4096-byte blocks.
    /// </summary>
    public class StatFs : Java.Lang.Object
    {
        /// <summary>
        /// Android's StatFs reports the file system's real block size; this stub always uses 4096,
        /// so every block count here is the byte figure divided by 4096.
        /// </summary>
        const long Block = 4096;
        readonly long _total;
        readonly long _free;
        readonly long _available;

        public StatFs(string path)
        {
            var full = System.IO.Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            try
            {
                var drive = new DriveInfo(System.IO.Path.GetPathRoot(full));
                _total = drive.TotalSize;
                _free = drive.TotalFreeSpace;
                _available = drive.AvailableFreeSpace;
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException)
            {
                // Android's StatFs throws IllegalArgumentException when the path cannot be read;
                // this stub throws Java.Lang.Exception instead.
                throw new Java.Lang.Exception("Invalid path: " + path);
            }
        }

        public virtual long BlockSizeLong => Block;

        public virtual long BlockCountLong => _total / Block;

        public virtual long FreeBlocksLong => _free / Block;

        public virtual long AvailableBlocksLong => _available / Block;

        public virtual int BlockSize => (int)Block;

        /// <summary>
        /// Android casts the long count to int, which truncates; this stub clamps it to
        /// int.MaxValue instead.
        /// </summary>
        public virtual int BlockCount => (int)Math.Min(int.MaxValue, BlockCountLong);

        public virtual int FreeBlocks => (int)Math.Min(int.MaxValue, FreeBlocksLong);

        public virtual int AvailableBlocks => (int)Math.Min(int.MaxValue, AvailableBlocksLong);
    }

    public interface IBinder : IJavaObject
    {
    }

    public interface IParcelable : IJavaObject
    {
        int DescribeContents();

        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject
    {
    }

    [Flags]
    public enum ParcelableWriteFlags
    {
        None = 0,
        ReturnValue = 1,
    }

    public sealed class Parcel : Java.Lang.Object
    {
        public Parcel()
        {
        }

        Parcel(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}

namespace Android.Util
{
    [Flags]
    public enum Base64Flags
    {
        Default = 0,
    }

    public class Base64 : Java.Lang.Object
    {
        public Base64()
        {
        }

        public static byte[] Decode(string str, [GeneratedEnum] Base64Flags flags)
        {
            // Under Default flags this stub also accepts the URL-safe '-' and '_' characters,
            // which Android's decoder rejects with Default. Input that is still not valid Base64
            // raises System.FormatException here rather than Java's IllegalArgumentException.
            var text = (str ?? string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace('-', '+').Replace('_', '/');
            while (text.Length % 4 != 0)
            {
                text += "=";
            }
            return Convert.FromBase64String(text);
        }
    }

    public enum ComplexUnitType
    {
        Dip = 1,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetrics()
        {
        }

        /// <summary>
        /// A new Android DisplayMetrics holds zeros until it is filled in; this stub starts at
        /// density 3 and a 1080 by 1920 screen.
        /// </summary>
        public float Density { get; set; } = 3f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;
    }

    public interface IAttributeSet : IJavaObject
    {
    }

    /// <summary>
    /// Writes each message to the console as "level/tag: message".
    /// </summary>
    public sealed class Log
    {
        public Log()
        {
        }

        public static int Info(string tag, string msg)
        {
            var line = "I/" + tag + ": " + msg;
            Console.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        protected Uri()
        {
        }

        protected Uri(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract string Scheme { get; }

        public abstract string Path { get; }

        public static Uri FromFile(Java.IO.File file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }
            return new StringUri("file://" + file.AbsolutePath);
        }

        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
        }

        sealed class StringUri : Uri
        {
            readonly string _text;

            public StringUri(string text)
            {
                _text = text;
            }

            public override string Scheme
            {
                get
                {
                    var colon = _text.IndexOf(':');
                    return colon < 0 ? null : _text.Substring(0, colon);
                }
            }

            public override string Path
            {
                get
                {
                    return System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : _text;
                }
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}

namespace Android.Net.Http
{
    public class SslCertificate : Java.Lang.Object
    {
        public SslCertificate()
        {
        }

        /// <summary>
        /// The DER bytes of the X.509 certificate (none: the stand-in loads no https page).
        /// </summary>
        internal byte[] Encoded { get; set; }

        public static Android.OS.Bundle SaveState(SslCertificate certificate)
        {
            var state = new Android.OS.Bundle();
            if (certificate?.Encoded != null)
            {
                state.Put("x509-certificate", certificate.Encoded);
            }
            return state;
        }
    }

    public class SslError : Java.Lang.Object
    {
        public SslError()
        {
        }
    }
}

namespace Android.Media
{
    /// <summary>
    /// No EXIF reader: every tag reads as absent (null), as for an image without EXIF data.
    /// </summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        public ExifInterface(string filename)
        {
        }

        public virtual string GetAttribute(string tag)
        {
            return null;
        }
    }

    [Flags]
    public enum RingtoneType
    {
        Notification = 2,
    }

    public class RingtoneManager : Java.Lang.Object
    {
        public RingtoneManager()
        {
        }

        public static Android.Net.Uri GetDefaultUri([GeneratedEnum] RingtoneType type)
        {
            return Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
        }
    }
}

namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public MediaStore()
        {
        }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        public StatusBarNotification()
        {
        }

        internal StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public virtual int Id { get; }

        public virtual Android.App.Notification Notification { get; }
    }
}

namespace Android.Text
{
    public interface IInputFilter : IJavaObject
    {
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }
    }

    [Flags]
    public enum InputTypes
    {
        ClassNumber = 2,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
    }

    public class TextUtils : Java.Lang.Object
    {
        public TextUtils()
        {
        }

        public sealed class TruncateAt : Java.Lang.Enum
        {
            public TruncateAt()
            {
            }

            TruncateAt(string name, int ordinal)
                : base(name, ordinal)
            {
            }

            public static TruncateAt End { get; } = new TruncateAt("END", 2);
        }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod : IJavaObject
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public PasswordTransformationMethod()
        {
        }
    }
}
