// Stand-in for the Android platform (called members only): what Xamarin.Forms needs from its Android platform off a device (platform services, device info, system styles, page appearing/disappearing, alert and action-sheet dialogs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Device services for Xamarin.Forms: the main thread is Looper.MainLooper; timers fire on it.
    /// Members the app never reaches throw NotSupportedException.
    /// </summary>
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        readonly Looper _looper;
        readonly ConcurrentDictionary<Timer, byte> _timers = new ConcurrentDictionary<Timer, byte>();

        public AndroidPlatformServices(Looper looper)
        {
            _looper = looper;
        }

        public bool IsInvokeRequired => !_looper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, while Xamarin.Forms reads the night mode from the Android
        /// configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _looper.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new LooperTicker(_looper);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// Sizes in device-independent units: Micro 10, Small 14, Medium 17, Large 22, Body 16,
        /// Header 20, Title 24, Subtitle 16, Caption 12, Default 14.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // This stub ignores the target element type and useOldSizes, while on Android
            // Xamarin.Forms can return other sizes depending on them.
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Header:
                    return 20;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                default:
                    return 14;
            }
        }

        /// <summary>
        /// No browser: the URI is written to the console and recorded.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            RecordedCalls.Add("openUri " + uri);
            Console.WriteLine("I/OpenUri: " + uri);
        }

        /// <summary>
        /// The callback runs on the UI thread after each interval for as long as it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _looper.Post(() =>
            {
                if (!_timers.ContainsKey(timer))
                {
                    return;
                }
                var again = false;
                try
                {
                    again = callback();
                }
                finally
                {
                    if (again)
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        _timers.TryRemove(timer, out byte _);
                        timer.Dispose();
                    }
                }
            }));
            _timers[timer] = 0;
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// The process ends: no timer fires again.
        /// </summary>
        internal void StopTimers()
        {
            foreach (var timer in _timers.Keys)
            {
                _timers.TryRemove(timer, out byte _);
                timer.Dispose();
            }
        }

        public string GetHash(string input)
        {
            throw new NotSupportedException();
        }

        public string GetMD5Hash(string input)
        {
            throw new NotSupportedException();
        }

        public Color GetNamedColor(string name)
        {
            throw new NotSupportedException();
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The app's own storage (Xamarin.Forms keeps its image cache there), a folder in the data directory.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FolderStorage(Path.Combine(global::Android.App.ActivityHost.DataDirectory, "files", ".config", ".isolated-storage"));
        }

        sealed class FolderStorage : IIsolatedStorageFile
        {
            readonly string _root;

            public FolderStorage(string root)
            {
                _root = root;
            }

            string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        public void QuitApplication()
        {
            throw new NotSupportedException();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Animation frames every 16 ms, sent on the UI thread.
        /// </summary>
        sealed class LooperTicker : Ticker
        {
            readonly Looper _looper;
            Timer _timer;

            public LooperTicker(Looper looper)
            {
                _looper = looper;
            }

            protected override void EnableTimer()
            {
                _timer?.Dispose();
                // This stub fires every 16 ms whatever the display does, while Xamarin.Forms on
                // Android drives its frames with a ValueAnimator.
                _timer = new Timer(_ => _looper.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }

    /// <summary>
    /// A 1080 x 1920 phone screen at density 3 (360 x 640 units), portrait.
    /// </summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The device styles (Device.Styles keys) as Label styles.
    /// </summary>
    internal sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// This stub uses fixed sizes, while Xamarin.Forms builds these styles from the text
        /// appearances of the Android theme.
        /// </summary>
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24, FontAttributes.Bold);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16, FontAttributes.None);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(16, FontAttributes.None);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12, FontAttributes.None);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16, FontAttributes.None);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14, FontAttributes.None);
            return resources;
        }

        static Style LabelStyle(double fontSize, FontAttributes attributes)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = attributes });
            return style;
        }
    }

    /// <summary>
    /// Plays the renderers' part in the page lifecycle: the page on screen (top of the modal
    /// stack, else MainPage, and the current page inside navigation, tabbed and flyout pages)
    /// is platform-enabled and gets SendAppearing, and a page that leaves the screen gets
    /// SendDisappearing. Changes are picked up on the UI thread after they happen, as a
    /// platform's next layout pass would. The alerts and action sheets of the pages it showed
    /// last open as dialogs of the ActivityHost; the tapped button answers them.
    /// </summary>
    internal sealed class PagePresenter
    {
        static readonly ConditionalWeakTable<Page, PagePresenter> s_presenters = new ConditionalWeakTable<Page, PagePresenter>();
        readonly Application _application;
        readonly HashSet<Page> _watched = new HashSet<Page>();
        List<Page> _shown = new List<Page>();
        bool _attached;
        int _refreshQueued;

        public PagePresenter(Application application)
        {
            _application = application;
            _application.PropertyChanged += OnApplicationPropertyChanged;
            _application.ModalPushed += OnModalChanged;
            _application.ModalPopped += OnModalChanged;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, OnActionSheet);
        }

        public void Attach()
        {
            _attached = true;
            Refresh();
        }

        public void Detach()
        {
            _attached = false;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            Refresh();
        }

        void OnAlert(Page page, AlertArguments arguments)
        {
            if (s_presenters.TryGetValue(page, out var presenter) && presenter == this)
            {
                var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).ToList();
                global::Android.App.ActivityHost.ShowDialog(new global::Android.App.ShownDialog(arguments.Title, arguments.Message, buttons, button => arguments.SetResult(button == arguments.Accept)));
            }
        }

        void OnActionSheet(Page page, ActionSheetArguments arguments)
        {
            if (s_presenters.TryGetValue(page, out var presenter) && presenter == this)
            {
                var buttons = (arguments.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { arguments.Destruction, arguments.Cancel }).Where(b => b != null).ToList();
                global::Android.App.ActivityHost.ShowDialog(new global::Android.App.ShownDialog(arguments.Title, null, buttons, arguments.SetResult));
            }
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                QueueRefresh();
            }
        }

        void OnModalChanged(object sender, ModalEventArgs e)
        {
            QueueRefresh();
        }

        void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FlyoutPage.Detail) || e.PropertyName == nameof(FlyoutPage.Flyout) || e.PropertyName == nameof(NavigationPage.CurrentPage))
            {
                QueueRefresh();
            }
        }

        void OnNavigationChanged(object sender, EventArgs e)
        {
            QueueRefresh();
        }

        void QueueRefresh()
        {
            if (Interlocked.Exchange(ref _refreshQueued, 1) == 0)
            {
                Looper.MainLooper.Post(() =>
                {
                    Interlocked.Exchange(ref _refreshQueued, 0);
                    Refresh();
                });
            }
        }

        void Refresh()
        {
            var visible = _attached ? VisiblePages() : new List<Page>();
            var leaving = _shown.Where(p => !visible.Contains(p)).Reverse().ToList();
            var entering = visible.Where(p => !_shown.Contains(p)).ToList();
            _shown = visible;
            foreach (var page in leaving)
            {
                page.SendDisappearing();
            }
            foreach (var page in entering)
            {
                // Its renderer enables the page, which sends the alerts it held back to this
                // presenter.
                s_presenters.AddOrUpdate(page, this);
                page.IsPlatformEnabled = true;
                WebViewRenderer.AttachExportedWebViewRenderers(page);
                page.SendAppearing();
            }
        }

        List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            var root = _application.MainPage?.Navigation?.ModalStack?.LastOrDefault() ?? _application.MainPage;
            Collect(root, pages);
            return pages;
        }

        void Collect(Page page, List<Page> pages)
        {
            if (page == null || pages.Contains(page))
            {
                return;
            }
            pages.Add(page);
            Watch(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    Collect(flyout.Flyout, pages);
                    Collect(flyout.Detail, pages);
                    break;
                case IPageContainer<Page> container:
                    Collect(container.CurrentPage, pages);
                    break;
            }
        }

        void Watch(Page page)
        {
            if (!_watched.Add(page))
            {
                return;
            }
            page.PropertyChanged += OnPagePropertyChanged;
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += OnNavigationChanged;
                navigation.Popped += OnNavigationChanged;
                navigation.PoppedToRoot += OnNavigationChanged;
            }
            if (page is MultiPage<Page> multiPage)
            {
                multiPage.CurrentPageChanged += OnNavigationChanged;
            }
        }
    }
}
