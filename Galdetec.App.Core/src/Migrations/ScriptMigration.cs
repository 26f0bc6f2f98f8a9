using System;
using System.Linq;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// A migration made of SQL statements; a script with no statements for a direction does nothing.
    /// </summary>
    public class ScriptMigration : IMigration
    {
        private readonly Script _script;

        public ScriptMigration(Script script)
        {
            _script = script;
        }

        public Version Version => _script.Version;

        public void Upgrade(IDatabaseContext context)
        {
            foreach (var sql in _script.Upgrades ?? Enumerable.Empty<string>())
            {
                context.ExecuteSql(sql);
            }
        }

        public void Downgrade(IDatabaseContext context)
        {
            foreach (var sql in _script.Downgrades ?? Enumerable.Empty<string>())
            {
                context.ExecuteSql(sql);
            }
        }
    }
}
