// Stand-in for the Android platform (called members only): Xamarin.Forms.Platform.Android (Forms.Init, the application activities, and renderer base classes holding only what the app's renderers call).
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    using AView = global::Android.Views.View;

    /// <summary>
    /// Starts Xamarin.Forms on the stand-in device: Device.PlatformServices (main thread =
    /// Looper.MainLooper, timers, named sizes), Device.Info, the phone idiom and the system styles
    /// provider. Calling Init again only updates the context.
    /// </summary>
    public static class Forms
    {
        static readonly object s_lock = new object();

        public static event EventHandler<ViewInitializedEventArgs> ViewInitialized;

        public static bool IsInitialized { get; private set; }

        [Obsolete("Context is obsolete; pass a Context to the renderer instead.")]
        public static Context Context { get; private set; }

        /// <summary>
        /// The UI thread: Post(action), Invoke(action), InvokeAsync(func), WaitForIdle(timeout).
        /// </summary>
        public static Looper UiThread => Looper.MainLooper;

        public static void Init(Context activity, Bundle bundle)
        {
            lock (s_lock)
            {
#pragma warning disable CS0618
                Context = activity;
#pragma warning restore CS0618
                if (IsInitialized)
                {
                    return;
                }
                Device.PlatformServices = new AndroidPlatformServices(Looper.MainLooper);
                Device.Info = new AndroidDeviceInfo();
                // The idiom is always Phone in this stub, while Xamarin.Forms picks Tablet, TV or
                // Watch from the device's configuration.
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
                IsInitialized = true;
            }
        }

        internal static void SendViewInitialized(VisualElement view, AView nativeView)
        {
            ViewInitialized?.Invoke(view, new ViewInitializedEventArgs(view, nativeView));
        }
    }

    public static class FormsMaterial
    {
        public static void Init(Context context, Bundle bundle)
        {
            // This stub only records the call, while Xamarin.Forms sets up its Material visual
            // here.
            RecordedCalls.Add("FormsMaterial.Init");
        }
    }

    public class ViewInitializedEventArgs : EventArgs
    {
        public ViewInitializedEventArgs()
        {
        }

        public ViewInitializedEventArgs(VisualElement view, AView nativeView)
        {
            View = view;
            NativeView = nativeView;
        }

        public VisualElement View { get; }

        public AView NativeView { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target)
            : base(handler, target)
        {
            Handler = handler;
            Target = target;
        }

        /// <summary>
        /// The element type.
        /// </summary>
        public Type Handler { get; }

        /// <summary>
        /// The renderer type.
        /// </summary>
        public Type Target { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using AActivity = global::Android.App.Activity;
    using AColor = global::Android.Graphics.Color;
    using AContext = global::Android.Content.Context;
    using AEditText = global::Android.Widget.EditText;
    using ATextView = global::Android.Widget.TextView;
    using ATypeface = global::Android.Graphics.Typeface;
    using AView = global::Android.Views.View;
    using AViewGroup = global::Android.Views.ViewGroup;
    using AWebView = global::Android.Webkit.WebView;

    /// <summary>
    /// The lifecycle Xamarin.Forms sees through its activity: LoadApplication makes the app
    /// current; the first OnStart after it sends Start, OnStop sends Sleep and the next OnStart
    /// sends Resume; pages get Appearing once the activity is resumed.
    /// </summary>
    internal sealed class FormsActivityLifecycle
    {
        Application _application;
        PagePresenter _presenter;
        bool _started;
        bool _sleeping;

        public void Load(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            _presenter = new PagePresenter(application);
        }

        public void Started()
        {
            if (_application == null)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else if (_sleeping)
            {
                _sleeping = false;
                _application.SendResume();
            }
        }

        public void Resumed()
        {
            if (_presenter != null)
            {
                var presenter = _presenter;
                Looper.MainLooper.Post(presenter.Attach);
            }
        }

        public void Stopped()
        {
            if (_application != null && _started && !_sleeping)
            {
                _sleeping = true;
                _application.SendSleep();
            }
        }

        public void Destroyed()
        {
            _presenter?.Detach();
        }
    }

    public class FormsApplicationActivity : AActivity
    {
        readonly FormsActivityLifecycle _lifecycle = new FormsActivityLifecycle();

        protected FormsApplicationActivity()
        {
        }

        protected void LoadApplication(Application application)
        {
            _lifecycle.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _lifecycle.Started();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _lifecycle.Resumed();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _lifecycle.Stopped();
        }

        protected override void OnDestroy()
        {
            _lifecycle.Destroyed();
            base.OnDestroy();
        }
    }

    public class CellRenderer
    {
        public CellRenderer()
        {
        }

        public AView GetCell(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            // This stub gives back convertView, or an empty group when there is none, while the
            // Xamarin.Forms cell renderers build a view that shows the cell's content.
            return convertView ?? new FormsViewGroup(context);
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
        public ViewCellRenderer()
        {
        }

        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            return base.GetCellCore(item, convertView, parent, context);
        }
    }

    public static class ColorExtensions
    {
        /// <summary>
        /// Color.Default maps to transparent.
        /// </summary>
        public static AColor ToAndroid(this Color self)
        {
            if (self.IsDefault)
            {
                return AColor.Transparent;
            }
            return new AColor((int)Math.Round(self.R * 255), (int)Math.Round(self.G * 255), (int)Math.Round(self.B * 255), (int)Math.Round(self.A * 255));
        }
    }

    public static class FontExtensions
    {
        public static ATypeface ToTypeface(this Font self)
        {
            // This stub always gives the default typeface and ignores the font family, bold and
            // italic, unlike Xamarin.Forms, which builds the typeface from them.
            return ATypeface.Default;
        }

        public static float ToScaledPixel(this Font self)
        {
            return (float)(self.UseNamedSize ? Device.GetNamedSize(self.NamedSize, typeof(Label), false) : self.FontSize);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        AViewGroup ViewGroup { get; }

        void SetElement(VisualElement element);
    }

    /// <summary>
    /// Renderers are kept on their elements through this attached property.
    /// </summary>
    public class Platform
    {
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public Platform()
        {
        }

        public static IVisualElementRenderer GetRenderer(VisualElement bindable)
        {
            return (IVisualElementRenderer)bindable?.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            bindable.SetValue(RendererProperty, value);
        }
    }

    public class FormsViewGroup : AViewGroup
    {
        public FormsViewGroup(AContext context)
            : base(context)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public class FormsEditText : AEditText
    {
        public FormsEditText(AContext context)
            : base(context)
        {
        }
    }

    /// <summary>
    /// Holds the element: SetElement raises OnElementChanged and forwards the element's property
    /// changes to OnElementPropertyChanged.
    /// </summary>
    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context)
            : base(context)
        {
        }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use VisualElementRenderer(Context) instead.")]
        protected VisualElementRenderer()
            : base(global::Android.App.Application.Context)
        {
        }

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public AViewGroup ViewGroup => this;

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                Platform.SetRenderer(element, this);
                element.PropertyChanged += OnElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
            if (element != null)
            {
                Forms.SendViewInitialized(element, this);
            }
        }

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            // Here a null element is passed on, and a wrong type throws InvalidCastException,
            // unlike Xamarin.Forms, which throws ArgumentException for any element that is not a
            // TElement.
            SetElement((TElement)element);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            ElementChanged?.Invoke(this, e);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Nothing is laid out on the stand-in.
        /// </summary>
        public void UpdateLayout()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
            }
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : global::Xamarin.Forms.View where TNativeView : AView
    {
        protected ViewRenderer(AContext context)
            : base(context)
        {
        }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        protected ViewRenderer()
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            if (control != null)
            {
                AddView(control);
            }
        }
    }

    public class LabelRenderer : ViewRenderer<Label, ATextView>
    {
        public LabelRenderer(AContext context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new ATextView(Context));
            }
            // Only Text is copied, and only when the element is set, so later Text changes and the
            // label's font, color and alignment are not applied in this stub, unlike
            // Xamarin.Forms.
            if (Control != null && e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
            }
            base.OnElementChanged(e);
        }
    }

    public abstract class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl> where TControl : AView
    {
        public EntryRendererBase(AContext context)
            : base(context)
        {
        }
    }

    public class EntryRenderer : EntryRendererBase<FormsEditText>
    {
        public EntryRenderer(AContext context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new FormsEditText(Context));
            }
            // Text is copied once, when the element is set, so typing doesn't reach Entry.Text and
            // later changes aren't shown in this stub, unlike Xamarin.Forms, which keeps both in
            // step.
            if (Control != null && e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
            }
            base.OnElementChanged(e);
        }
    }

    public abstract class DatePickerRendererBase<TControl> : ViewRenderer<DatePicker, TControl> where TControl : AView
    {
        public DatePickerRendererBase(AContext context)
            : base(context)
        {
        }
    }

    public class DatePickerRenderer : DatePickerRendererBase<AEditText>
    {
        public DatePickerRenderer(AContext context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new AEditText(Context));
            }
            // The formatted date is shown once, so in this stub a tap opens no date dialog and
            // later Date changes aren't shown, unlike Xamarin.Forms.
            if (Control != null && e.NewElement != null)
            {
                Control.Text = e.NewElement.Date.ToString(e.NewElement.Format);
            }
            base.OnElementChanged(e);
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, AWebView>
    {
        public WebViewRenderer(AContext context)
            : base(context)
        {
        }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use WebViewRenderer(Context) instead.")]
        public WebViewRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new AWebView(Context));
            }
            base.OnElementChanged(e);
            Load();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
            {
                Load();
            }
        }

        void Load()
        {
            // Only a UrlWebViewSource with a non-empty Url loads here, and an HtmlWebViewSource
            // shows nothing in this stub, unlike Xamarin.Forms, which loads its HTML.
            if (Element?.Source is UrlWebViewSource source && !string.IsNullOrEmpty(source.Url))
            {
                Control?.LoadUrl(source.Url);
            }
        }

        /// <summary>
        /// Creates the exported renderer (ExportRenderer in the loaded assemblies) of each web view
        /// on the page that has none yet, and lays the view out; other views get no renderer on
        /// the stand-in.
        /// </summary>
        internal static void AttachExportedWebViewRenderers(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is WebView webView && Platform.GetRenderer(webView) == null)
                {
                    var export = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                        .SelectMany(a => a.GetCustomAttributes(typeof(ExportRendererAttribute), false).Cast<ExportRendererAttribute>())
                        .FirstOrDefault(a => a.Handler == webView.GetType());
                    if (export != null)
                    {
                        var renderer = (IVisualElementRenderer)Activator.CreateInstance(export.Target, global::Android.App.Application.Context);
                        renderer.SetElement(webView);
                        // The platform's first layout pass: the view gets the screen's size.
                        webView.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                    }
                }
                AttachExportedWebViewRenderers(child);
            }
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(AContext context)
            : base(context)
        {
        }
    }

    /// <summary>
    /// The navigation hooks complete at once with true.
    /// </summary>
    public class NavigationRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationRenderer(AContext context)
            : base(context)
        {
        }

        protected virtual Task<bool> OnPushAsync(Page view, bool animated)
        {
            return Task.FromResult(true);
        }

        protected virtual Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            return Task.FromResult(true);
        }

        protected virtual Task<bool> OnPopToRootAsync(Page page, bool animated)
        {
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// In this stub this is an empty group with no check box and no IsChecked handling, while
    /// Xamarin.Forms bases this renderer on AppCompatCheckBox.
    /// </summary>
    public class CheckBoxRendererBase : FormsViewGroup
    {
        public CheckBoxRendererBase(AContext context)
            : base(context)
        {
        }
    }

    public class CheckBoxRenderer : CheckBoxRendererBase
    {
        public CheckBoxRenderer(AContext context)
            : base(context)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    using AActivity = global::Android.App.Activity;

    /// <summary>
    /// This stub derives from Activity rather than from AppCompatActivity as in Xamarin.Forms.
    /// </summary>
    public class FormsAppCompatActivity : AActivity
    {
        readonly FormsActivityLifecycle _lifecycle = new FormsActivityLifecycle();

        public FormsAppCompatActivity()
        {
        }

        protected void LoadApplication(Application application)
        {
            _lifecycle.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _lifecycle.Started();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _lifecycle.Resumed();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _lifecycle.Stopped();
        }

        protected override void OnDestroy()
        {
            _lifecycle.Destroyed();
            base.OnDestroy();
        }
    }
}
