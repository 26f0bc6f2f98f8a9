using System;
using System.Collections.Generic;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// The SQL statements of one version, to apply on upgrade and on downgrade.
    /// </summary>
    public class Script
    {
        public Version Version { get; set; }

        public IEnumerable<string> Upgrades { get; set; }

        public IEnumerable<string> Downgrades { get; set; }
    }
}
