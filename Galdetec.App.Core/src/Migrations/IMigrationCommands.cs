using System.Collections.Generic;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// The SQL commands a context has collected, in order.
    /// </summary>
    public interface IMigrationCommands
    {
        IList<string> Commands { get; }
    }
}
