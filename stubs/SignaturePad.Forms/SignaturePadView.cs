// Stand-in for the SignaturePad.Forms package (3.x API): only the members Galdetec calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// A pad with no touch screen: the strokes drawn on it are set through Strokes (a list of
    /// point lists, in pad units). A blank pad gives no image; a signed one is drawn into a PNG.
    /// </summary>
    public class SignaturePadView : Grid
    {
        private const int StrokeRadius = 1;

        /// <summary>
        /// These six bindable properties are only stored and read back. The stub draws no caption,
        /// prompt, clear label or signature line, whereas the real SignaturePad.Forms view shows
        /// them on the pad.
        /// </summary>
        public static readonly BindableProperty CaptionTextProperty =
            BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView), null);

        public static readonly BindableProperty CaptionFontSizeProperty =
            BindableProperty.Create(nameof(CaptionFontSize), typeof(double), typeof(SignaturePadView), 0d);

        public static readonly BindableProperty CaptionTextColorProperty =
            BindableProperty.Create(nameof(CaptionTextColor), typeof(Color), typeof(SignaturePadView), Color.Default);

        public static readonly BindableProperty ClearTextProperty =
            BindableProperty.Create(nameof(ClearText), typeof(string), typeof(SignaturePadView), null);

        public static readonly BindableProperty PromptTextProperty =
            BindableProperty.Create(nameof(PromptText), typeof(string), typeof(SignaturePadView), null);

        public static readonly BindableProperty SignatureLineColorProperty =
            BindableProperty.Create(nameof(SignatureLineColor), typeof(Color), typeof(SignaturePadView), Color.Default);

        private List<Point[]> _strokes = new List<Point[]>();

        public string CaptionText
        {
            get => (string)GetValue(CaptionTextProperty);
            set => SetValue(CaptionTextProperty, value);
        }

        public double CaptionFontSize
        {
            get => (double)GetValue(CaptionFontSizeProperty);
            set => SetValue(CaptionFontSizeProperty, value);
        }

        public Color CaptionTextColor
        {
            get => (Color)GetValue(CaptionTextColorProperty);
            set => SetValue(CaptionTextColorProperty, value);
        }

        public string ClearText
        {
            get => (string)GetValue(ClearTextProperty);
            set => SetValue(ClearTextProperty, value);
        }

        public string PromptText
        {
            get => (string)GetValue(PromptTextProperty);
            set => SetValue(PromptTextProperty, value);
        }

        public Color SignatureLineColor
        {
            get => (Color)GetValue(SignatureLineColorProperty);
            set => SetValue(SignatureLineColorProperty, value);
        }

        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => _strokes;
            set => _strokes = (value ?? Enumerable.Empty<IEnumerable<Point>>())
                .Select(stroke => stroke.ToArray())
                .Where(stroke => stroke.Length > 0)
                .ToList();
        }

        public void Clear()
        {
            _strokes = new List<Point[]>();
        }

        /// <summary>
        /// Null for a blank pad. Otherwise the strokes in black on the pad's background colour,
        /// cropped to the signature when shouldCrop is set.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (_strokes.Count == 0)
            {
                return Task.FromResult<Stream>(null);
            }

            IEnumerable<Point> points = _strokes.SelectMany(stroke => stroke);
            int left = shouldCrop ? (int)Math.Floor(points.Min(p => p.X)) - StrokeRadius : 0;
            int top = shouldCrop ? (int)Math.Floor(points.Min(p => p.Y)) - StrokeRadius : 0;
            int right = (int)Math.Ceiling(points.Max(p => p.X)) + StrokeRadius;
            int bottom = (int)Math.Ceiling(points.Max(p => p.Y)) + StrokeRadius;
            if (!shouldCrop)
            {
                right = Math.Max(right, (int)Width - 1);
                bottom = Math.Max(bottom, (int)Height - 1);
            }

            int width = right - left + 1;
            int height = bottom - top + 1;
            byte[] pixels = new byte[width * height * 4];
            Color background = BackgroundColor.IsDefault ? Color.Transparent : BackgroundColor;
            for (int i = 0; i < pixels.Length; i += 4)
            {
                pixels[i] = (byte)(background.R * 255);
                pixels[i + 1] = (byte)(background.G * 255);
                pixels[i + 2] = (byte)(background.B * 255);
                pixels[i + 3] = (byte)(background.A * 255);
            }

            foreach (Point[] stroke in _strokes)
            {
                DrawDot(pixels, width, height, stroke[0].X - left, stroke[0].Y - top);
                for (int i = 1; i < stroke.Length; i++)
                {
                    double dx = stroke[i].X - stroke[i - 1].X;
                    double dy = stroke[i].Y - stroke[i - 1].Y;
                    int steps = (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)));
                    for (int step = 1; step <= steps; step++)
                    {
                        DrawDot(pixels, width, height, stroke[i - 1].X + dx * step / steps - left, stroke[i - 1].Y + dy * step / steps - top);
                    }
                }
            }

            // Whatever SignatureImageFormat is passed, the bytes are always a PNG, and
            // keepAspectRatio is never read. The real pad encodes a JPEG when that format is asked
            // for.
            return Task.FromResult<Stream>(new MemoryStream(EncodePng(pixels, width, height)));
        }

        private static void DrawDot(byte[] pixels, int width, int height, double x, double y)
        {
            int centerX = (int)Math.Round(x);
            int centerY = (int)Math.Round(y);
            for (int py = centerY - StrokeRadius; py <= centerY + StrokeRadius; py++)
            {
                for (int px = centerX - StrokeRadius; px <= centerX + StrokeRadius; px++)
                {
                    if (px < 0 || py < 0 || px >= width || py >= height)
                    {
                        continue;
                    }

                    int index = (py * width + px) * 4;
                    pixels[index] = 0;
                    pixels[index + 1] = 0;
                    pixels[index + 2] = 0;
                    pixels[index + 3] = 255;
                }
            }
        }

        private static byte[] EncodePng(byte[] pixels, int width, int height)
        {
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // RGBA

            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                for (int row = 0; row < height; row++)
                {
                    zlib.WriteByte(0);  // no filter
                    zlib.Write(pixels, row * width * 4, width * 4);
                }
            }

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            var number = new byte[4];
            WriteBigEndian(number, 0, (uint)data.Length);
            png.Write(number, 0, 4);
            png.Write(typeBytes, 0, 4);
            png.Write(data, 0, data.Length);

            uint crc = 0xFFFFFFFF;
            foreach (byte b in typeBytes.Concat(data))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }

            WriteBigEndian(number, 0, crc ^ 0xFFFFFFFF);
            png.Write(number, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
