using System;
using System.Reflection;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Base class for migrations written in code; the version comes from AppVersionAttribute.
    /// </summary>
    public abstract class Migration : IMigration
    {
        public Version Version => new Version(GetType().GetTypeInfo().GetCustomAttribute<AppVersionAttribute>(true).Version);

        public abstract void Upgrade(IDatabaseContext context);

        public abstract void Downgrade(IDatabaseContext context);
    }
}
