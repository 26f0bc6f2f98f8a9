using System;
using System.Collections.Generic;
using Autofac;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Security;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Synchronization.Strategies;
using Galdetec.App.Core.Views;
using TinyMessenger;

namespace Galdetec.App.Core.Infrastructure.Ioc
{
    /// <summary>
    /// Builds the application container and starts the program: subclasses add their
    /// registrations and start-up work through the four hooks, each calling base first.
    /// </summary>
    public abstract class Bootstrapper
    {
        private static readonly object _hostsPadlock = new object();
        private static readonly List<WeakReference<IContainerHost>> _pendingHosts = new List<WeakReference<IContainerHost>>();
        private static IContainer _container;

        /// <summary>
        /// Gives the container to a host. A host created before the container is built gets it as
        /// soon as Run has built it.
        /// </summary>
        public static void InjectContainerToHost(IContainerHost host)
        {
            lock (_hostsPadlock)
            {
                if (_container == null)
                {
                    _pendingHosts.Add(new WeakReference<IContainerHost>(host));
                    return;
                }
            }
            host.SetContainer(_container);
        }

        /// <summary>
        /// Registers, builds, runs the pre-start-up actions and the service initialisation, starts
        /// every IStartable, hands the container to the application and shows the first activity
        /// page.
        /// </summary>
        public void Run(GaldetecApplication app)
        {
            var builder = new ContainerBuilder();
            RegisterViewModels(builder);
            RegisterAppServices(builder);
            var container = builder.Build();

            List<WeakReference<IContainerHost>> pendingHosts;
            lock (_hostsPadlock)
            {
                _container = container;
                pendingHosts = new List<WeakReference<IContainerHost>>(_pendingHosts);
                _pendingHosts.Clear();
            }
            foreach (var reference in pendingHosts)
            {
                if (reference.TryGetTarget(out var host))
                {
                    host.SetContainer(container);
                }
            }

            ExecutePreStartupActions(container);
            InitializeAppServices(container);

            foreach (var startable in container.Resolve<IEnumerable<IStartable>>())
            {
                startable.Startup();
            }

            app.Container = container;
            app.OnAppStartup(container);
            app.BoostrapExecuted = true;

            var navigation = container.Resolve<IViewNavigation>();
            navigation.SetStartupPageProvider(app);
            navigation.PushFirstActivityAsync();
        }

        /// <summary>
        /// Page and view model pairs; the shared layer has none of its own.
        /// </summary>
        protected virtual void RegisterViewModels(ContainerBuilder builder)
        {
        }

        /// <summary>
        /// The shared services: messaging, navigation, secure storage, connectivity, database and
        /// synchronization.
        /// </summary>
        protected virtual void RegisterAppServices(ContainerBuilder builder)
        {
            builder.RegisterType<TinyMessengerHub>().As<ITinyMessengerHub>().SingleInstance();
            builder.RegisterType<ViewFactory>().As<IViewFactory>().SingleInstance();
            builder.RegisterType<ViewNavigation>().As<IViewNavigation>().SingleInstance();
            builder.RegisterType<SecureRepository>().As<ISecureRepository>().SingleInstance();
            builder.RegisterType<ConnectivityManager>().As<IConnectivityManager>().SingleInstance();
            builder.RegisterType<Database>().As<IDatabase>().SingleInstance();
            builder.RegisterType<TimeHandler>().As<ITimeHandler>().SingleInstance();

            builder.RegisterType<SynchronizationManager>().As<ISynchronizer>().As<IStartable>().SingleInstance();
            builder.RegisterType<SynchronizerQueue>().As<ISynchronizerQueue>().SingleInstance();
            builder.RegisterType<SynchronizerMetadataCache>().As<ISynchronizerMetadataCache>().SingleInstance();
            builder.RegisterType<SynchronizationMetadataStore>().As<ISynchronizationMetadataStore>().SingleInstance();
            builder.RegisterType<SynchronizationEntityStore>().As<ISynchronizationEntityStore>().SingleInstance();
            builder.RegisterType<OneWayReadOnlySyncStrategy>().Named<ISynchronizationStrategy>(SyncStrategy.OneWayReadOnly);
            builder.RegisterType<TwoWaySyncStrategy>().Named<ISynchronizationStrategy>(SyncStrategy.TwoWay);
        }

        /// <summary>
        /// Work that needs the built container before anything starts.
        /// </summary>
        protected virtual void ExecutePreStartupActions(IContainer container)
        {
        }

        /// <summary>
        /// Platform initialisation once the container is built.
        /// </summary>
        protected virtual void InitializeAppServices(IContainer container)
        {
        }
    }
}
