/*
 * Wraps a failed migration's exception, naming the source and target versions in its message.
 */
using System;

namespace Galdetec.App.Core.Migrations
{
    public class DatabaseMigrationException : Exception
	{
		public DatabaseMigrationException(Version fromVersion, Version toVersion, Exception exception) 
			: base($"Database migration from version {fromVersion} to version {toVersion} has failed", exception)
		{
		}
	}
}
