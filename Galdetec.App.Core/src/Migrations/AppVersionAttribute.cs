/*
 * Attaches an application version string to a class, read as that class's migration version.
 */
using System;

namespace Galdetec.App.Core.Migrations
{
    public class AppVersionAttribute : Attribute
    {
        public string Version { get; private set; }

        public AppVersionAttribute(string version)
        {
            Version = version;
        }
    }
}
