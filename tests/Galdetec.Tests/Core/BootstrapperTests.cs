/*
 * Checks the Bootstrapper start sequence and the view factory using test doubles.
 * RecordingBootstrapper and TestApp add each hook's name to one shared list. That list is also
 * registered in the Autofac container, so view models and the startable probe write to it too, and
 * its order is then compared with the expected hook order. Secure storage, SQLite and the
 * synchronization flags are replaced by inert or in-memory versions. All app work runs on the main
 * looper, where the Xamarin.Forms pages and Application.Current are created.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Galdetec.App.Core;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Core.Views;
using Xamarin.Forms;
using Xunit;
using IStartable = Galdetec.App.Core.Infrastructure.Ioc.IStartable;

namespace Galdetec.Tests.Core
{
    public class BootstrapperTests
    {
        /// <summary>
        /// Forms must be initialized before any page or application is created. xUnit runs the
        /// constructor again before every test.
        /// </summary>
        public BootstrapperTests()
        {
            Xamarin.Forms.Forms.Init(Android.App.Application.Context, null);
        }

        [Fact]
        public void RunCallsTheHooksInOrderThenShowsTheFirstActivityPage()
        {
            var calls = new List<string>();
            // Run happens on the main looper, and the app is returned so its MainPage and
            // container can be inspected.
            var app = Android.OS.Looper.MainLooper.Invoke(() =>
            {
                var testApp = new TestApp(calls);
                new RecordingBootstrapper(calls).Run(testApp);
                return testApp;
            });

            // Expected order: registrations, then pre-startup actions and service initialization,
            // then IStartable.Startup, then OnAppStartup, and last the first page's Initialize and
            // OnActivated.
            Assert.Equal(new[] { "RegisterViewModels", "RegisterAppServices", "ExecutePreStartupActions", "InitializeAppServices", "Startup", "OnAppStartup", "Initialize", "OnActivated" }, calls);
            Assert.True(app.BoostrapExecuted);
            // GetFirstActivityPage asks for ParametersViewModel, so the main page must be a
            // ParametersPage bound to it, and the model must hold the same container as the app.
            var viewModel = Assert.IsType<ParametersViewModel>(Assert.IsType<ParametersPage>(app.MainPage).BindingContext);
            Assert.Same(app.Container, viewModel.Container);
        }

        [Fact]
        public void ViewFactoryPassesParametersOnceAndReusesCachedPages()
        {
            var calls = new List<string>();
            // A full Run is needed so Application.Current and its container exist; its recorded
            // calls are then cleared so only the factory's calls are checked.
            Android.OS.Looper.MainLooper.Invoke(() => new RecordingBootstrapper(calls).Run(new TestApp(calls)));
            calls.Clear();
            var factory = Android.OS.Looper.MainLooper.Invoke(() => ((TestApp)Application.Current).Container.Resolve<IViewFactory>());

            var first = Android.OS.Looper.MainLooper.Invoke(() => factory.CreatePage<CachedViewModel, string>("a"));
            var second = Android.OS.Looper.MainLooper.Invoke(() => factory.CreatePage<CachedViewModel, string>("b"));

            // CachedViewModel carries CacheViewModel, so the second request must return the same
            // page. Its parameter stays "a", and Initialize and OnActivated are recorded once, so
            // the "b" request neither reinitialized nor reactivated it.
            Assert.Same(first, second);
            Assert.Equal("a", ((CachedViewModel)second.BindingContext).Parameter);
            Assert.Equal(new[] { "Initialize", "OnActivated" }, calls);
            // A view model with no registered page must make CreatePage throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => factory.CreatePage<UnregisteredViewModel>());
        }

        private class RecordingBootstrapper : Bootstrapper
        {
            private readonly List<string> _calls;

            public RecordingBootstrapper(List<string> calls)
            {
                _calls = calls;
            }

            /// <summary>
            /// Each override calls the base first so the real registrations still happen, then
            /// records its own name. Both view models map to ParametersPage. The call list is
            /// registered as an instance, so constructors that take List&lt;string&gt; receive this
            /// same list.
            /// </summary>
            protected override void RegisterViewModels(ContainerBuilder builder)
            {
                base.RegisterViewModels(builder);
                _calls.Add("RegisterViewModels");
                var registeredViews = new RegisteredViews();
                var registry = new ViewRegistry(registeredViews, builder);
                registry.Register<ParametersPage, ParametersViewModel>();
                registry.Register<ParametersPage, CachedViewModel>();
                builder.Register<IRegisteredViews>(c => registeredViews);
                builder.RegisterInstance(_calls);
            }

            protected override void RegisterAppServices(ContainerBuilder builder)
            {
                base.RegisterAppServices(builder);
                _calls.Add("RegisterAppServices");
                // StartableProbe is the IStartable whose Startup records its name in the shared
                // list.
                builder.RegisterType<StartableProbe>().As<IStartable>();
                builder.RegisterType<NoSecureManager>().As<ISecureManager>();
                builder.RegisterType<SynchronizationFlags>().As<IMultithreadingSynchronizationContext>();
                builder.RegisterType<MemorySqlite>().As<ISqlite>();
            }

            protected override void ExecutePreStartupActions(IContainer container)
            {
                base.ExecutePreStartupActions(container);
                _calls.Add("ExecutePreStartupActions");
            }

            protected override void InitializeAppServices(IContainer container)
            {
                base.InitializeAppServices(container);
                _calls.Add("InitializeAppServices");
            }
        }

        private class TestApp : GaldetecApplication
        {
            private readonly List<string> _calls;

            public TestApp(List<string> calls)
            {
                _calls = calls;
            }

            /// <summary>
            /// The startup page is a plain ContentPage and the lifecycle overrides are empty, so
            /// they record nothing and only the first activity page is examined.
            /// </summary>
            public override Page GetStartupPage(IViewFactory viewFactory, bool comesFromLoadingPage) => new ContentPage();

            public override Page GetFirstActivityPage(IViewFactory viewFactory) => viewFactory.CreatePage<ParametersViewModel, string>("first");

            public override void OnAppStartup(IContainer container) => _calls.Add("OnAppStartup");

            protected override void OnStarted()
            {
            }

            protected override void OnSlept()
            {
            }

            protected override void OnResumed()
            {
            }
        }

        private class StartableProbe : IStartable
        {
            private readonly List<string> _calls;

            public StartableProbe(List<string> calls)
            {
                _calls = calls;
            }

            public void Startup() => _calls.Add("Startup");
        }

        public class ParametersPage : BaseContentPage
        {
        }

        public class ParametersViewModel : BaseViewModel, IParametizableViewModel<string>
        {
            private readonly List<string> _calls;

            public ParametersViewModel(List<string> calls)
            {
                _calls = calls;
            }

            public string Parameter { get; private set; }

            /// <summary>
            /// Makes the base Container, read through base, visible so the test can compare it with
            /// the app's container.
            /// </summary>
            public new IContainer Container => base.Container;

            public void Initialize(string parameters)
            {
                Parameter = parameters;
                _calls.Add("Initialize");
            }

            public override void OnActivated() => _calls.Add("OnActivated");
        }

        [CacheViewModel]
        public class CachedViewModel : ParametersViewModel
        {
            public CachedViewModel(List<string> calls) : base(calls)
            {
            }
        }

        public class UnregisteredViewModel : BaseViewModel
        {
        }

        private class SynchronizationFlags : IMultithreadingSynchronizationContext
        {
            public bool IsTransaction { get; set; }

            public bool IsSynchronizationDisabled { get; set; }
        }

        private class MemorySqlite : ISqlite
        {
            public string DatabasePath => ":memory:";

            /// <summary>
            /// Each connection to ":memory:" opens its own empty in-memory SQLite database, so
            /// nothing persists between connections.
            /// </summary>
            public SQLite.SQLiteConnection GetConnection() => new SQLite.SQLiteConnection(DatabasePath);
        }

        private class NoSecureManager : ISecureManager
        {
            /// <summary>
            /// Every member returns a default: no key is present, Save and Delete do nothing, and
            /// the user id is -1 with DateTime.MinValue references.
            /// </summary>
            public bool Contains(string key) => false;

            public T Get<T>(string key) => default(T);

            public void Save<T>(string key, T value)
            {
            }

            public void Delete(string key)
            {
            }

            public string GetCurrentToken() => "";

            public string GetActiveUser() => null;

            public DateTime GetLocalUtcReference() => DateTime.MinValue;

            public DateTime GetRealUtcReference() => DateTime.MinValue;

            public int GetActiveUserId() => -1;
        }
    }
}
