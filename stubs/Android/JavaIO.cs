// Stand-in for the Android platform (called members only): Java.IO, Java.Nio, Java.Text, Java.Util and Org.Json over the local file system and .NET.
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.IO
{
    /// <summary>
    /// A path on the local disk; the stand-in's device folders live under a temp folder
    /// (see Android.App.ActivityHost.DataDirectory).
    /// </summary>
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname ?? throw new ArgumentNullException(nameof(pathname));
        }

        public File(File parent, string child)
        {
            Path = parent == null ? child : System.IO.Path.Combine(parent.Path, child);
        }

        public static string Separator => "/";

        public virtual string Path { get; }

        public virtual string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public virtual bool Exists()
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        public virtual bool Mkdirs()
        {
            if (System.IO.Directory.Exists(Path))
            {
                return false;
            }
            // If the path is an existing file or cannot be created, Directory.CreateDirectory
            // throws here, where Java's mkdirs returns false.
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public virtual bool Delete()
        {
            // Only IOException becomes false, so a non-empty directory gives false as in Java, but
            // a denied delete throws UnauthorizedAccessException instead of returning false.
            try
            {
                if (System.IO.File.Exists(Path))
                {
                    System.IO.File.Delete(Path);
                    return true;
                }
                if (System.IO.Directory.Exists(Path))
                {
                    System.IO.Directory.Delete(Path);
                    return true;
                }
            }
            catch (System.IO.IOException)
            {
            }
            return false;
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message)
            : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException()
        {
        }

        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        protected OutputStream()
        {
        }

        public abstract void Write(byte[] buffer);
    }

    /// <summary>
    /// Creates (or empties) the file when opened; each Write appends to it.
    /// </summary>
    public class FileOutputStream : OutputStream
    {
        readonly string _path;

        public FileOutputStream(File file)
        {
            _path = file?.Path ?? throw new ArgumentNullException(nameof(file));
            try
            {
                System.IO.File.WriteAllBytes(_path, Array.Empty<byte>());
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                throw new FileNotFoundException(_path);
            }
            catch (UnauthorizedAccessException)
            {
                throw new FileNotFoundException(_path);
            }
        }

        public override void Write(byte[] buffer)
        {
            using (var stream = new System.IO.FileStream(_path, System.IO.FileMode.Append))
            {
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>Each Write closes the file itself, so there is nothing left to release.</summary>
        public void Close()
        {
        }
    }
}

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
        protected Buffer()
        {
        }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date()
        {
            Value = DateTime.Now;
        }

        internal DateTime Value { get; }

        public override string ToString()
        {
            // Java's Date.toString also prints the time zone between the time and the year; this
            // stub leaves it out.
            return Value.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
        }
    }

    public sealed class Locale : Java.Lang.Object
    {
        static readonly object s_lock = new object();
        static Locale s_default;

        public Locale(string language)
            : this(language, string.Empty)
        {
        }

        public Locale(string language, string country)
        {
            // A null language or country becomes empty here, where Java's Locale constructor
            // throws NullPointerException.
            Language = (language ?? string.Empty).ToLowerInvariant();
            Country = (country ?? string.Empty).ToUpperInvariant();
        }

        public string Language { get; }

        public string Country { get; }

        /// <summary>
        /// Starts as the process's UI culture, e.g. es-ES gives es_ES.
        /// </summary>
        public static Locale Default
        {
            get
            {
                lock (s_lock)
                {
                    if (s_default == null)
                    {
                        var culture = CultureInfo.CurrentUICulture;
                        if (string.IsNullOrEmpty(culture.Name))
                        {
                            s_default = new Locale("en", "US");
                        }
                        else
                        {
                            var parts = culture.Name.Split('-');
                            s_default = new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1] : string.Empty);
                        }
                    }
                    return s_default;
                }
            }
            set
            {
                lock (s_lock)
                {
                    s_default = value ?? throw new ArgumentNullException(nameof(value));
                }
            }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
        }
    }
}

namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        protected DateFormat()
        {
        }

        public string Format(Java.Util.Date date)
        {
            return FormatDate(date);
        }

        internal abstract string FormatDate(Java.Util.Date date);
    }

    /// <summary>
    /// The pattern letters the app uses (y, M, d, H, m, s) mean the same in .NET.
    /// </summary>
    public class SimpleDateFormat : DateFormat
    {
        readonly string _pattern;

        public SimpleDateFormat(string pattern)
        {
            _pattern = pattern ?? throw new ArgumentNullException(nameof(pattern));
        }

        internal override string FormatDate(Java.Util.Date date)
        {
            // The invariant culture is used here, while Java's SimpleDateFormat(pattern) formats
            // with the default locale, so names such as months always come out in English.
            return date.Value.ToString(_pattern.Replace("'", "\""), CultureInfo.InvariantCulture);
        }
    }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        public JSONObject()
        {
        }

        protected JSONObject(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
