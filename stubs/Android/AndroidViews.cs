// Stand-in for the Android platform (called members only): Android.Views, Android.Widget and Android.Webkit; views keep what is set on them, nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 16,
        Center = 17,
        Fill = 119,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
    }

    public enum StatusBarVisibility
    {
        Visible = 0,
    }

    [Flags]
    public enum SystemUiFlags
    {
        LightNavigationBar = 16,
        LightStatusBar = 8192,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
    }

    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 8192,
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
    }

    public interface IViewParent : IJavaObject
    {
    }

    public interface ISurfaceHolder : IJavaObject
    {
    }

    public interface ISurfaceHolderCallback : IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height);

        void SurfaceCreated(ISurfaceHolder holder);

        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEvent()
        {
        }

        /// <summary>
        /// Action is never set, so it always reads as Down (0). GetX and GetY always return 0
        /// whatever the pointer index, unlike Android, which reports the event's real position.
        /// </summary>
        public MotionEventActions Action { get; }

        public int PointerCount => 1;

        public float GetX()
        {
            return 0;
        }

        public float GetY()
        {
            return 0;
        }

        public float GetX(int pointerIndex)
        {
            return GetX();
        }

        public float GetY(int pointerIndex)
        {
            return GetY();
        }
    }

    /// <summary>
    /// The window of an activity; it keeps the flags and soft-input mode set on it.
    /// </summary>
    public abstract class Window : Java.Lang.Object
    {
        protected Window()
        {
        }

        public WindowManagerFlags Flags { get; private set; }

        public virtual View DecorView { get; } = new View(Android.App.Application.Context);

        public SoftInput SoftInputMode { get; private set; }

        public virtual void SetFlags([GeneratedEnum] WindowManagerFlags flags, [GeneratedEnum] WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public virtual void ClearFlags([GeneratedEnum] WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public virtual void SetSoftInputMode([GeneratedEnum] SoftInput mode)
        {
            SoftInputMode = mode;
        }
    }

    /// <summary>
    /// There are no layout files: inflating gives an empty container, and FindViewById finds
    /// only views the code itself added with an id.
    /// </summary>
    public abstract class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;

        protected LayoutInflater()
            : this(Android.App.Application.Context)
        {
        }

        protected LayoutInflater(Context context)
        {
            _context = context;
        }

        public virtual View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // The returned container takes the layout resource number as its Id. On Android the
            // root view's id comes from the layout file instead.
            var view = new InflatedLayout(_context)
            {
                Id = resource,
            };
            if (root != null && attachToRoot)
            {
                root.AddView(view);
            }
            return view;
        }

        sealed class InflatedLayout : ViewGroup
        {
            public InflatedLayout(Context context)
                : base(context)
            {
            }

            protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
            }
        }
    }

    public abstract class AbsSavedState : Java.Lang.Object
    {
        protected AbsSavedState()
        {
        }

        protected AbsSavedState(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class View : Java.Lang.Object
    {
        int _left;
        int _top;
        int _right;
        int _bottom;

        public View(Context context)
        {
            Context = context ?? Android.App.Application.Context;
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Context = Android.App.Application.Context;
        }

        public event EventHandler Click;

        // No screen, keyboard focus or pointer: these are subscribed to but never raised.
#pragma warning disable CS0067
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<GenericMotionEventArgs> GenericMotion;

        public event EventHandler<TouchEventArgs> Touch;
#pragma warning restore CS0067

        public Context Context { get; }

        public virtual Android.Content.Res.Resources Resources => Context.Resources;

        public IViewParent Parent { get; internal set; }

        public virtual int Id { get; set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Clickable { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public virtual bool HorizontalScrollBarEnabled { get; set; } = true;

        public virtual bool VerticalScrollBarEnabled { get; set; } = true;

        public virtual float Elevation { get; set; }

        public virtual string ContentDescription { get; set; }

        public virtual StatusBarVisibility SystemUiVisibility { get; set; }

        public Color BackgroundColor { get; private set; }

        public int BackgroundResource { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int Width => _right - _left;

        public int Height => _bottom - _top;

        public virtual void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public virtual void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        internal virtual View FindViewTraversal(int id)
        {
            // Views start with Id 0 here, not Android's NO_ID (-1), and no id is excluded from
            // matching. FindViewById(0) therefore returns the first view whose id was never set,
            // where Android returns null for NO_ID.
            return Id == id ? this : null;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The size part of the spec is taken even in Unspecified mode. Android's default
            // onMeasure uses the view's suggested minimum size in that case.
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public void Layout(int l, int t, int r, int b)
        {
            var oldWidth = Width;
            var oldHeight = Height;
            var changed = l != _left || t != _top || r != _right || b != _bottom;
            _left = l;
            _top = t;
            _right = r;
            _bottom = b;
            if (oldWidth != Width || oldHeight != Height)
            {
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            }
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal void DispatchAttachedToWindow()
        {
            OnAttachedToWindow();
        }

        internal void DispatchDetachedFromWindow()
        {
            OnDetachedFromWindow();
        }

        /// <summary>
        /// A tap: raises Click.
        /// </summary>
        public virtual bool PerformClick()
        {
            var handler = Click;
            handler?.Invoke(this, EventArgs.Empty);
            return handler != null;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs()
            {
            }

            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs()
            {
            }

            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class GenericMotionEventArgs : EventArgs
        {
            public GenericMotionEventArgs()
            {
            }

            public GenericMotionEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class MeasureSpec : Java.Lang.Object
        {
            const int ModeMask = unchecked((int)0xC0000000);

            public MeasureSpec()
            {
            }

            public static int MakeMeasureSpec(int size, [GeneratedEnum] MeasureSpecMode mode)
            {
                return (size & ~ModeMask) | ((int)mode & ModeMask);
            }

            public static int GetSize(int measureSpec)
            {
                return measureSpec & ~ModeMask;
            }
        }

        public class BaseSavedState : AbsSavedState
        {
            public BaseSavedState()
            {
            }

            protected BaseSavedState(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public virtual void AddView(View child)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child));
            }
            if (child.Parent != null)
            {
                // Android throws IllegalStateException here; this stub throws Java.Lang.Exception
                // with the same message.
                throw new Java.Lang.Exception("The specified child already has a parent.");
            }
            _children.Add(child);
            child.Parent = this;
            // The attach callback runs on every AddView. Android runs it only when the parent is
            // itself attached to a window, and the same difference applies to the detach callback
            // in RemoveView.
            child.DispatchAttachedToWindow();
        }

        public virtual void RemoveView(View view)
        {
            if (view != null && _children.Remove(view))
            {
                view.Parent = null;
                view.DispatchDetachedFromWindow();
            }
        }

        public virtual int IndexOfChild(View child)
        {
            return _children.IndexOf(child);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams()
            {
            }

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams()
            {
            }

            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }
    }
}

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
        protected Animation()
        {
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
    }

    /// <summary>
    /// Shown by writing it to the console.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        public Toast()
        {
        }

        Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, [GeneratedEnum] ToastLength duration)
        {
            return new Toast(text);
        }

        public virtual void Show()
        {
            RecordedCalls.Add("Toast.show " + _text);
            Console.WriteLine("I/Toast: " + _text);
            Android.Runtime.RecordedCalls.Add("Toast: " + _text);
        }
    }

    public class TextView : View
    {
        IInputFilter[] _filters = Array.Empty<IInputFilter>();

        public TextView(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Setting Text here stores the string as given and ignores the filters kept by SetFilters.
        /// Android's setText runs the text through them, so a length filter would cut it there.
        /// </summary>
        public string Text { get; set; }

        public virtual float TextSize { get; set; } = 14f;

        public virtual Typeface Typeface { get; set; }

        public virtual InputTypes InputType { get; set; }

        public virtual GravityFlags Gravity { get; set; }

        public virtual int MaxLines { get; set; } = int.MaxValue;

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public Color TextColor { get; private set; }

        public Color HintTextColor { get; private set; }

        public float LineSpacingExtra { get; private set; }

        public float LineSpacingMultiplier { get; private set; } = 1f;

        public virtual void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetHintTextColor(Color color)
        {
            HintTextColor = color;
        }

        public virtual void SetTextSize([GeneratedEnum] Android.Util.ComplexUnitType unit, float size)
        {
            // The unit is ignored and TextSize keeps the raw number. Android's getTextSize returns
            // pixels, so a Dip size there is multiplied by the display density.
            TextSize = size;
        }

        public virtual void SetTypeface(Typeface tf, [GeneratedEnum] TypefaceStyle style)
        {
            // The style argument is dropped. Android applies it, choosing a styled typeface or
            // drawing fake bold or italic.
            Typeface = tf;
        }

        public virtual void SetFilters(IInputFilter[] filters)
        {
            _filters = filters ?? Array.Empty<IInputFilter>();
        }

        public virtual void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }

        public virtual void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public Bitmap ImageBitmap { get; private set; }

        public int ImageResource { get; private set; }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
        }

        public virtual void SetImageResource(int resId)
        {
            ImageResource = resId;
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context)
            : base(context)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }

        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly List<object> _items = new List<object>();

        public ArrayAdapter()
        {
        }

        internal ArrayAdapter(Context context, int textViewResourceId, System.Collections.IEnumerable items)
        {
            Context = context;
            TextViewResourceId = textViewResourceId;
            if (items != null)
            {
                foreach (var item in items)
                {
                    _items.Add(item);
                }
            }
        }

        public Context Context { get; }

        internal int TextViewResourceId { get; }

        public override int Count => _items.Count;

        /// <summary>
        /// A text row showing the item.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The layout named by TextViewResourceId is never inflated. Every row is a bare
            // TextView showing the item's ToString, or null for a null item.
            var row = convertView as TextView ?? new TextView(Context);
            row.Text = _items[position]?.ToString();
            return row;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
            : base(context, textViewResourceId, objects)
        {
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public AdapterView(Context context)
            : base(context)
        {
        }
    }

    public abstract class AbsListView : AdapterView
    {
        public AbsListView(Context context)
            : base(context)
        {
        }

        public virtual bool FastScrollEnabled { get; set; }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Setting an adapter creates no child rows; the list never asks the adapter for views. On
        /// Android, layout fills the list from the adapter.
        /// </summary>
        public virtual IListAdapter Adapter { get; set; }

        public virtual Drawable Divider { get; set; }

        public virtual int DividerHeight { get; set; }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}

namespace Android.Webkit
{
    using Android.Widget;

    public enum ClientError
    {
        Unknown = -1,
    }

    public interface IWebResourceRequest : IJavaObject
    {
    }

    public abstract class WebResourceError : Java.Lang.Object
    {
        protected WebResourceError()
        {
        }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse()
        {
        }
    }

    public class SslErrorHandler : Handler
    {
        public SslErrorHandler()
        {
        }

        public bool Cancelled { get; private set; }

        public virtual void Cancel()
        {
            Cancelled = true;
        }
    }

    /// <summary>
    /// No page is ever loaded, so the jar stays empty.
    /// </summary>
    public abstract class CookieManager : Java.Lang.Object
    {
        static readonly CookieManager s_instance = new StandInCookieManager();

        protected CookieManager()
        {
        }

        public static CookieManager Instance => s_instance;

        public virtual bool HasCookies => false;

        public virtual bool AcceptCookie { get; private set; } = true;

        public virtual void SetAcceptCookie(bool accept)
        {
            AcceptCookie = accept;
        }

        public virtual void RemoveAllCookie()
        {
        }

        sealed class StandInCookieManager : CookieManager
        {
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient()
        {
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
        {
        }

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }

        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
        }

        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler?.Cancel();
        }
    }

    public class WebView : AbsoluteLayout
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public WebViewClient WebViewClient { get; private set; }

        public virtual string Url { get; private set; }

        public virtual Android.Net.Http.SslCertificate Certificate { get; private set; }

        public virtual void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        /// <summary>
        /// Loads the page over HTTP on a worker thread (following redirects), then calls the
        /// client's OnPageStarted and OnPageFinished on the UI thread; a failed request calls
        /// OnReceivedError. Nothing is rendered, and only https pages would carry a certificate,
        /// so Certificate stays null. A non-http URL (such as an app redirect) is only reported.
        /// </summary>
        public virtual void LoadUrl(string url)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                string error = null;
                try
                {
                    using (var client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
                    {
                        while (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            using (var response = await client.GetAsync(url))
                            {
                                var location = response.Headers.Location;
                                if (location == null)
                                {
                                    break;
                                }
                                url = new Uri(new Uri(url), location).ToString();
                            }
                        }
                    }
                }
                catch (System.Net.Http.HttpRequestException e)
                {
                    error = e.Message;
                }
                Looper.MainLooper.Post(() =>
                {
                    Url = url;
                    if (error != null)
                    {
                        WebViewClient?.OnReceivedError(this, ClientError.Unknown, error, url);
                        return;
                    }
                    WebViewClient?.OnPageStarted(this, url, null);
                    WebViewClient?.OnPageFinished(this, url);
                });
            });
        }
    }
}
