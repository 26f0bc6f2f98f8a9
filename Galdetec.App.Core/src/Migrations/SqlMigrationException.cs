/*
 * Wraps a failing SQL command's exception, quoting the command text in the message.
 */
using System;

namespace Galdetec.App.Core.Migrations
{
    public class SqlMigrationException : Exception
    {
        public SqlMigrationException(string command, Exception exception) : base($"The SQL command '{command}' has failed", exception)
        {
        }
    }
}
