/*
 * Runs a migration's upgrade or downgrade. The migration first records its SQL into a fresh
 * DatabaseContext, and those commands are then executed in order on the connection.
 */
using System;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Collects the migration's SQL in a DatabaseContext, then executes it statement by statement.
    /// </summary>
    public class MigrationsInvoker : IMigrationsInvoker
    {
        private readonly ISQLiteDatabase _database;

        public MigrationsInvoker(ISQLiteDatabase database)
        {
            _database = database;
        }

        public void Upgrade(IMigration migration)
        {
            var context = new DatabaseContext();
            migration.Upgrade(context);
            Execute(context);
        }

        public void Downgrade(IMigration migration)
        {
            var context = new DatabaseContext();
            migration.Downgrade(context);
            Execute(context);
        }

        private void Execute(IMigrationCommands context)
        {
            foreach (var command in context.Commands)
            {
                try
                {
                    _database.Connection.Execute(command);
                }
                catch (Exception e)
                {
                    // The first failing command stops the run and is rethrown with its SQL text
                    // and its cause; commands already executed are not undone here.
                    throw new SqlMigrationException(command, e);
                }
            }
        }
    }
}
