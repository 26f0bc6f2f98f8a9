// Stand-in for the Android platform (called members only): Android.Locations (a device with no location provider) and Android.Graphics.Pdf with ParcelFileDescriptor (page count and sizes read from the file; pages render blank).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
    /// <summary>
    /// Imitates Android location and PDF rendering: LocationManager has no providers and records
    /// update requests, ParcelFileDescriptor keeps an existing file's path, and PdfRenderer counts
    /// page objects in that file and reads each page's MediaBox, while Render gives the bitmap a
    /// blank white PNG of its size.
    /// </summary>
    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    /// <summary>
    /// The stand-in device has no GPS or network location: there are no providers, and update
    /// requests are recorded.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        public LocationManager()
        {
        }

        public virtual IList<string> GetProviders(bool enabledOnly)
        {
            return new List<string>();
        }

        /// <summary>
        /// Android throws IllegalArgumentException for a provider that does not exist, while here
        /// every name is accepted and recorded.
        /// </summary>
        public virtual void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            RecordedCalls.Add("requestLocationUpdates " + provider);
        }

        public virtual void RemoveUpdates(ILocationListener listener)
        {
            RecordedCalls.Add("removeUpdates");
        }
    }
}

namespace Android.OS
{
    [Flags]
    public enum ParcelFileMode
    {
        ReadOnly = 268435456,
    }

    public sealed class ParcelFileDescriptor : Java.Lang.Object
    {
        ParcelFileDescriptor(string path)
        {
            Path = path;
        }

        internal string Path { get; }

        public static ParcelFileDescriptor Open(Java.IO.File file, [GeneratedEnum] ParcelFileMode mode)
        {
            if (file == null || !System.IO.File.Exists(file.Path))
            {
                throw new Java.IO.FileNotFoundException(file?.Path);
            }
            return new ParcelFileDescriptor(file.Path);
        }
    }
}

namespace Android.Graphics.Pdf
{
    public enum PdfRenderMode
    {
        ForDisplay = 1,
    }

    /// <summary>
    /// Opens real PDF files: the page count and each page's MediaBox size (in points) are read
    /// from the file. There is no rasterizer, so a rendered page is blank (white).
    /// </summary>
    public sealed class PdfRenderer : Java.Lang.Object
    {
        readonly string _text;
        readonly List<Match> _pages = new List<Match>();

        public PdfRenderer(ParcelFileDescriptor input)
        {
            var bytes = System.IO.File.ReadAllBytes(input.Path);
            _text = Encoding.Latin1.GetString(bytes);
            if (!_text.StartsWith("%PDF-", StringComparison.Ordinal))
            {
                throw new Java.IO.IOException("file not in PDF format or corrupted");
            }
            foreach (Match page in Regex.Matches(_text, @"/Type\s*/Page(?![a-zA-Z])"))
            {
                _pages.Add(page);
            }
        }

        public int PageCount => _pages.Count;

        /// <summary>
        /// Android throws IllegalStateException when a page is opened while another is still open,
        /// while here pages need no closing.
        /// </summary>
        public Page OpenPage(int index)
        {
            if (index < 0 || index >= _pages.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Invalid page index");
            }
            var box = Regex.Match(_text.Substring(_pages[index].Index), @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)");
            if (!box.Success)
            {
                box = Regex.Match(_text, @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)");
            }
            if (!box.Success)
            {
                return new Page(612, 792);
            }
            Func<int, double> at = i => double.Parse(box.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture);
            return new Page((int)Math.Round(at(3) - at(1)), (int)Math.Round(at(4) - at(2)));
        }

        public sealed class Page : Java.Lang.Object
        {
            internal Page(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }

            public int Height { get; }

            /// <summary>
            /// Clip, transform and mode are ignored and the config is not checked, while Android
            /// requires an ARGB_8888 destination.
            /// </summary>
            public void Render(Bitmap destination, Rect destClip, Matrix transform, [GeneratedEnum] PdfRenderMode renderMode)
            {
                destination.Picture = BlankPng(destination.Width, destination.Height);
            }

            static byte[] BlankPng(int width, int height)
            {
                var raw = new byte[height * (1 + width * 3)];
                for (var i = 0; i < raw.Length; i++)
                {
                    raw[i] = i % (1 + width * 3) == 0 ? (byte)0 : (byte)0xFF;
                }
                var header = new byte[13];
                WriteBigEndian(header, 0, width);
                WriteBigEndian(header, 4, height);
                header[8] = 8;
                header[9] = 2;
                using (var png = new MemoryStream())
                using (var pixels = new MemoryStream())
                {
                    using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                    {
                        zlib.Write(raw, 0, raw.Length);
                    }
                    png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
                    WriteChunk(png, "IHDR", header);
                    WriteChunk(png, "IDAT", pixels.ToArray());
                    WriteChunk(png, "IEND", Array.Empty<byte>());
                    return png.ToArray();
                }
            }

            static void WriteChunk(Stream png, string type, byte[] data)
            {
                var chunk = new byte[data.Length + 12];
                WriteBigEndian(chunk, 0, data.Length);
                Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
                Array.Copy(data, 0, chunk, 8, data.Length);
                var crc = 0xFFFFFFFFu;
                for (var i = 4; i < data.Length + 8; i++)
                {
                    crc ^= chunk[i];
                    for (var bit = 0; bit < 8; bit++)
                    {
                        crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                    }
                }
                WriteBigEndian(chunk, data.Length + 8, unchecked((int)~crc));
                png.Write(chunk, 0, chunk.Length);
            }

            static void WriteBigEndian(byte[] buffer, int at, int value)
            {
                buffer[at] = (byte)(value >> 24);
                buffer[at + 1] = (byte)(value >> 16);
                buffer[at + 2] = (byte)(value >> 8);
                buffer[at + 3] = (byte)value;
            }
        }
    }
}
