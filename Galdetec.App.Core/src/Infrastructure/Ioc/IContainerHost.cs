using Autofac;

namespace Galdetec.App.Core.Infrastructure.Ioc
{
    /// <summary>
    /// An object that gets the application container through Bootstrapper.InjectContainerToHost.
    /// </summary>
    public interface IContainerHost
    {
        void SetContainer(IContainer container);
    }
}
