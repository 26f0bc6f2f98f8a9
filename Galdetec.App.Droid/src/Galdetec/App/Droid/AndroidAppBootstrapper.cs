/*
 * Extends the shared bootstrapper by registering Android implementations of the app's service
 * interfaces in an Autofac container, then runs Android-specific startup once the container is
 * built. Types marked SingleInstance are shared for the container's lifetime; the others give a
 * new instance on each resolve.
 */
using Autofac;
using Galdetec.App.Components;
using Galdetec.App.Core;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Migrations;
using Galdetec.App.Core.Security;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Droid.Components;
using Galdetec.App.Droid.Core;
using Galdetec.App.Droid.Data;
using Galdetec.App.Droid.Providers;
using Galdetec.App.Droid.Providers.Push;
using Galdetec.App.Droid.Renderers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Droid
{
    public class AndroidAppBootstrapper : AppBootstrapper
    {
        protected override void RegisterAppServices(ContainerBuilder builder)
        {
            // Base registrations come first; by Autofac's default the last registration for a
            // service wins, so any interface also registered here resolves to the Android type.
            base.RegisterAppServices(builder);

            builder.RegisterType<SqliteDroid>().As<ISqlite>();
            builder.RegisterType<ImageResizer>().As<IImageResizer>();
            builder.RegisterType<MediaPicker>().As<IMediaPicker>().SingleInstance();
            builder.RegisterType<PlatformSpecificImageManager>().As<IPlatformSpecificImageManager>().SingleInstance();
            builder.RegisterType<ImageManager>().As<IImageManager>().SingleInstance();
            builder.RegisterType<PdfRender>().As<IPdfRender>().SingleInstance();
            builder.RegisterType<RootManager>().As<IRootManager>().SingleInstance();
            builder.RegisterType<AppConfig>().As<IAppConfig>();
            builder.RegisterType<ToastNotifier>().As<IToastNotifier>();
            builder.RegisterType<Geolocator>().As<IGeolocator>();
            builder.RegisterType<SharedPreferencesStorage>().As<ISecureStorage>();
            // One shared instance serves both as the uploader and as a startable service, so both
            // interfaces resolve to the same object.
            builder.RegisterType<PlatformUploader>().As<IPlatformUploader>().As<Galdetec.App.Core.Infrastructure.Ioc.IStartable>().SingleInstance();
            builder.RegisterType<DeviceInfoProvider>().As<IDeviceInfoProvider>();
            // Built by a delegate because the Android application context is not in the container;
            // the database still comes from it, and each resolve creates a new VersionManager.
            builder.Register(c => new VersionManager(c.Resolve<ISQLiteDatabase>(), Android.App.Application.Context)).As<IVersionManager>();
            builder.RegisterType<MultithreadingSynchronizationContext>().As<IMultithreadingSynchronizationContext>();
            builder.RegisterType<PushNotifications>().As<INotificator>().SingleInstance();
            builder.RegisterType<NavigationBarManager>().As<INavigationBarManager>();
            builder.RegisterType<Localize>().As<ILocalize>().SingleInstance();
            builder.RegisterType<RatingService>().As<IRatingService>();
            builder.RegisterType<NPSManager>().As<INPSManager>();
        }

        protected override void InitializeAppServices(IContainer container)
        {
            base.InitializeAppServices(container);

            // Calls the token refresh handler directly at startup, not only from a platform
            // callback.
            new FirebaseRegistrationService().OnTokenRefresh();

            FastCell.Cache = FastCellCache.Instance;
        }
    }
}
