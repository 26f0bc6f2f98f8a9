namespace Galdetec.App.Core.Infrastructure.Ioc
{
    /// <summary>
    /// A service that Bootstrapper.Run starts once the container is built.
    /// </summary>
    public interface IStartable
    {
        void Startup();
    }
}
