/*
 * Records migration SQL without running it: each ExecuteSql call appends to one list, which
 * IMigrationCommands.Commands exposes in call order, and Table is not supported.
 */
using System.Collections.Generic;

namespace Galdetec.App.Core.Migrations
{
    public class DatabaseContext : IDatabaseContext, IMigrationCommands
    {
        private IList<string> commands = new List<string>();

        public void ExecuteSql(string sql)
        {
            commands.Add(sql);
        }

        public ILiquidTable Table()
        {
            throw new System.NotSupportedException();
        }

        IList<string> IMigrationCommands.Commands => commands;
    }

}
