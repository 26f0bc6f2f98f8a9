// Stand-in for the Android platform (called members only): Android.Graphics, Android.Graphics.Drawables and Android.Hardware.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;

namespace Android.Graphics
{
    /// <summary>
    /// Imitates Android graphics and camera classes without drawing anything: BitmapFactory keeps
    /// the encoded bytes with a size read from the header, and scaling, cropping, rotating, Canvas
    /// drawing and Compress pass those bytes along unchanged instead of changing pixels. Matrix
    /// keeps only an angle, which CreateBitmap uses just to swap width and height, and Camera
    /// records its open, release and takePicture calls in RecordedCalls.
    /// </summary>
    public struct Color
    {
        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = ((a & 0xFF) << 24) | ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF);
        }

        public byte A => (byte)((_argb >> 24) & 0xFF);

        public byte R => (byte)((_argb >> 16) & 0xFF);

        public byte G => (byte)((_argb >> 8) & 0xFF);

        public byte B => (byte)(_argb & 0xFF);

        public static Color AliceBlue => new Color(unchecked((int)0xFFF0F8FF));

        public static Color Transparent => new Color(0);

        public int ToArgb()
        {
            return _argb;
        }

        /// <summary>
        /// Accepts #RRGGBB and #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Colour names such as "red" or "gray", which Android's parseColor accepts, throw
            // ArgumentException here.
            if (colorString == null || colorString.Length < 7 || colorString[0] != '#')
            {
                throw new ArgumentException("Unknown color: " + colorString);
            }
            // Non-hex digits raise FormatException from uint.Parse here, whereas Android throws
            // IllegalArgumentException.
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (colorString.Length == 7)
            {
                value |= 0xFF000000;
            }
            else if (colorString.Length != 9)
            {
                throw new ArgumentException("Unknown color: " + colorString);
            }
            return new Color(unchecked((int)value));
        }

        public static implicit operator int(Color color)
        {
            return color._argb;
        }

        public override string ToString()
        {
            return "#" + unchecked((uint)_argb).ToString("X8", CultureInfo.InvariantCulture);
        }
    }

    public enum Format
    {
        Unknown = 0,
    }

    public enum TypefaceStyle
    {
        Normal = 0,
    }

    public class Typeface : Java.Lang.Object
    {
        public Typeface()
        {
        }

        protected Typeface(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public static Typeface Default { get; } = new Typeface();
    }

    public sealed class Rect : Java.Lang.Object
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width()
        {
            return Right - Left;
        }

        public int Height()
        {
            return Bottom - Top;
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public Matrix()
        {
        }

        /// <summary>
        /// Rotation in degrees, 0 to 359.
        /// </summary>
        internal float Rotation { get; private set; }

        /// <summary>
        /// Only the angle is kept, with no translation, scale or skew as on Android, so PreRotate
        /// combines nothing but angles.
        /// </summary>
        public virtual void SetRotate(float degrees)
        {
            Rotation = Normalize(degrees);
        }

        public virtual bool PreRotate(float degrees)
        {
            Rotation = Normalize(Rotation + degrees);
            return true;
        }

        static float Normalize(float degrees)
        {
            var value = degrees % 360f;
            return value < 0 ? value + 360f : value;
        }
    }

    public class ColorMatrix : Java.Lang.Object
    {
        public ColorMatrix()
        {
        }

        internal float Saturation { get; private set; } = 1f;

        public virtual void SetSaturation(float sat)
        {
            Saturation = sat;
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
        public ColorFilter()
        {
        }
    }

    public class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix)
        {
            Matrix = matrix;
        }

        internal ColorMatrix Matrix { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        internal ColorFilter ColorFilter { get; private set; }

        public virtual ColorFilter SetColorFilter(ColorFilter filter)
        {
            ColorFilter = filter;
            return filter;
        }
    }

    /// <summary>
    /// A bitmap knows its size and the picture it came from (the encoded bytes it was decoded
    /// from). Pixels are not computed: scaling, cropping, rotating and colour filters change the
    /// size but keep the picture, and Compress writes the picture's bytes as they were.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height, Config config, byte[] picture)
        {
            Width = width;
            Height = height;
            BitmapConfig = config;
            Picture = picture;
        }

        public Bitmap()
        {
        }

        public int Width { get; }

        public int Height { get; }

        public bool IsRecycled { get; private set; }

        internal Config BitmapConfig { get; }

        internal byte[] Picture { get; set; }

        public Config GetConfig()
        {
            return BitmapConfig ?? Config.Argb8888;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            CheckSize(width, height);
            return new Bitmap(width, height, config, null);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            CheckSize(width, height);
            // The x, y and filter arguments are ignored, and no check is made that the region fits
            // inside the source, which Android enforces by throwing IllegalArgumentException. Only
            // an exact 90 or 270 degree rotation swaps the size here, while Android sizes the
            // result from the transformed bounds, so 45 degrees gives a larger bitmap there.
            var quarterTurn = m != null && (m.Rotation == 90f || m.Rotation == 270f);
            return quarterTurn
                ? new Bitmap(height, width, source.BitmapConfig, source.Picture)
                : new Bitmap(width, height, source.BitmapConfig, source.Picture);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src == null)
            {
                throw new ArgumentNullException(nameof(src));
            }
            CheckSize(dstWidth, dstHeight);
            return new Bitmap(dstWidth, dstHeight, src.BitmapConfig, src.Picture);
        }

        /// <summary>
        /// Format and quality are ignored and the stored bytes are written as they are, so a PNG
        /// compressed as JPEG stays PNG, unlike Android, which encodes the pixels.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (IsRecycled)
            {
                throw new Java.Lang.Exception("Can't compress a recycled bitmap");
            }
            var picture = Picture ?? Array.Empty<byte>();
            stream.Write(picture, 0, picture.Length);
            return true;
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            return Task.FromResult(Compress(format, quality, stream));
        }

        public void Recycle()
        {
            IsRecycled = true;
        }

        internal static Bitmap Decoded(int width, int height, byte[] picture)
        {
            return new Bitmap(width, height, Config.Argb8888, picture);
        }

        static void CheckSize(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
        }

        public sealed class CompressFormat : Java.Lang.Enum
        {
            public CompressFormat()
            {
            }

            CompressFormat(string name, int ordinal)
                : base(name, ordinal)
            {
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG", 0);

            public static CompressFormat Png { get; } = new CompressFormat("PNG", 1);
        }

        public sealed class Config : Java.Lang.Enum
        {
            public Config()
            {
            }

            Config(string name, int ordinal)
                : base(name, ordinal)
            {
            }

            public static Config Rgb565 { get; } = new Config("RGB_565", 1);

            public static Config Argb8888 { get; } = new Config("ARGB_8888", 2);
        }
    }

    /// <summary>
    /// Reads the size of PNG, JPEG, GIF, BMP and WebP data; anything else does not decode (null).
    /// </summary>
    public class BitmapFactory : Java.Lang.Object
    {
        public BitmapFactory()
        {
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // A bad offset or length gives null here, while Android throws
            // ArrayIndexOutOfBoundsException, and NullPointerException for null data.
            if (data == null || offset < 0 || length <= 0 || offset + length > data.Length)
            {
                return null;
            }
            var picture = new byte[length];
            Array.Copy(data, offset, picture, 0, length);
            return ReadSize(picture, out var width, out var height) ? Bitmap.Decoded(width, height, picture) : null;
        }

        public static async Task<Bitmap> DecodeStreamAsync(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            using (var copy = new MemoryStream())
            {
                await stream.CopyToAsync(copy);
                var bytes = copy.ToArray();
                return DecodeByteArray(bytes, 0, bytes.Length);
            }
        }

        static bool ReadSize(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = BigEndian(d, 16);
                height = BigEndian(d, 20);
            }
            else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                width = d[6] | (d[7] << 8);
                height = d[8] | (d[9] << 8);
            }
            else if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
            {
                width = BitConverter.ToInt32(d, 18);
                height = Math.Abs(BitConverter.ToInt32(d, 22));
            }
            else if (d.Length >= 30 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F' && d[8] == 'W' && d[9] == 'E' && d[10] == 'B' && d[11] == 'P')
            {
                if (d[15] == 'X')
                {
                    width = 1 + (d[24] | (d[25] << 8) | (d[26] << 16));
                    height = 1 + (d[27] | (d[28] << 8) | (d[29] << 16));
                }
                else if (d[15] == 'L')
                {
                    var bits = d[21] | (d[22] << 8) | (d[23] << 16) | (d[24] << 24);
                    width = 1 + (bits & 0x3FFF);
                    height = 1 + ((bits >> 14) & 0x3FFF);
                }
                else
                {
                    width = (d[26] | (d[27] << 8)) & 0x3FFF;
                    height = (d[28] | (d[29] << 8)) & 0x3FFF;
                }
            }
            else if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    var marker = d[i + 1];
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF)
                    {
                        i += marker == 0xFF ? 1 : 2;
                        continue;
                    }
                    var segment = (d[i + 2] << 8) | d[i + 3];
                    var isFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (isFrame)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        break;
                    }
                    i += 2 + segment;
                }
            }
            return width > 0 && height > 0;
        }

        static int BigEndian(byte[] d, int at)
        {
            return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
        }
    }

    /// <summary>
    /// Drawing a bitmap onto the canvas's bitmap gives it the drawn bitmap's picture.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap _target;

        public Canvas(Bitmap bitmap)
        {
            _target = bitmap ?? throw new ArgumentNullException(nameof(bitmap));
        }

        public virtual void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
        {
            _target.Picture = bitmap?.Picture;
        }

        public virtual void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
            _target.Picture = bitmap?.Picture;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        protected Drawable()
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public sealed class Icon : Java.Lang.Object
    {
        public Icon()
        {
        }

        Icon(int resId)
        {
            ResId = resId;
        }

        public int ResId { get; }

        public static Icon CreateWithResource(Context context, int resId)
        {
            return new Icon(resId);
        }
    }
}

namespace Android.Hardware
{
    /// <summary>
    /// There is no camera: opening one works, its calls are recorded, and no frame or picture is
    /// ever delivered.
    /// </summary>
    public class Camera : Java.Lang.Object
    {
        readonly int _cameraId;

        public Camera()
        {
        }

        Camera(int cameraId)
        {
            _cameraId = cameraId;
        }

        /// <summary>
        /// Any id opens here, while on Android an id with no camera, or a camera already in use,
        /// makes Open throw.
        /// </summary>
        public static Camera Open(int cameraId)
        {
            RecordedCalls.Add("Camera.open " + cameraId);
            return new Camera(cameraId);
        }

        public virtual Parameters GetParameters()
        {
            return new Parameters();
        }

        public virtual void SetParameters(Parameters @params)
        {
        }

        public void Lock()
        {
        }

        public void Unlock()
        {
        }

        public void Release()
        {
            RecordedCalls.Add("Camera.release " + _cameraId);
        }

        public void SetPreviewCallback(IPreviewCallback cb)
        {
        }

        public void SetPreviewDisplay(Android.Views.ISurfaceHolder holder)
        {
        }

        public void StartPreview()
        {
        }

        public void StopPreview()
        {
        }

        public void TakePicture(IShutterCallback shutter, IPictureCallback raw, IPictureCallback jpeg)
        {
            RecordedCalls.Add("Camera.takePicture " + _cameraId);
        }

        public class Parameters : Java.Lang.Object
        {
            public Parameters()
            {
            }
        }

        public interface IPictureCallback : IJavaObject
        {
            void OnPictureTaken(byte[] data, Camera camera);
        }

        public interface IPreviewCallback : IJavaObject
        {
            void OnPreviewFrame(byte[] data, Camera camera);
        }

        public interface IShutterCallback : IJavaObject
        {
            void OnShutter();
        }
    }
}
