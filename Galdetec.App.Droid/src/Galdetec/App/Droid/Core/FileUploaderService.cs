/*
 * Android service that starts the shared image uploader. It gets its dependencies from the Autofac
 * container in its constructor. Each start command calls Start on the resolved IImageUploader.
 * Binding is not offered.
 */
using Android.App;
using Android.Content;
using Android.OS;

using Autofac;

using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Infrastructure.Ioc;

namespace Galdetec.App.Droid.Core
{
    [Service(Exported = true)]
    public class FileUploaderService : Android.App.Service, IContainerHost
    {
        private Autofac.IContainer _container;

        private readonly IImageUploader _uploader;

        public FileUploaderService()
        {
            // _container is assigned only through SetContainer, so the Resolve below depends on
            // this call handing the container to the service.
            Bootstrapper.InjectContainerToHost(this);
            _uploader = _container.Resolve<IImageUploader>();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            _uploader.Start();
            return base.OnStartCommand(intent, flags, startId);
        }

        public override IBinder OnBind(Intent intent)
        {
            // Returning null tells Android that clients cannot bind to this service; it can only
            // be started.
            return null;
        }

        public void SetContainer(Autofac.IContainer container) => this._container = container;
    }
}
