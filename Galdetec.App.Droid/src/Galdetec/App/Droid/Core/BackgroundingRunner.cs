/*
 * Startable with an empty Startup that does nothing when called.
 */
using Galdetec.App.Core.Infrastructure.Ioc;

namespace Galdetec.App.Droid.Core
{
    public class BackgroundingRunner : IStartable
    {
        public void Startup()
        {
        }
    }
}
