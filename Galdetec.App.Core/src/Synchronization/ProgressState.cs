/*
 * Immutable snapshot of sync progress: a percentage, whether the last sync failed and an entity
 * name. The short constructor assumes no failure and an empty name.
 */
namespace Galdetec.App.Core.Synchronization
{
	public class ProgressState
	{
		public int Percentage { get; private set; }
		public bool LastSyncFailed { get; private set; }
		public string EntityName { get; private set; }

		public ProgressState(int percentage, bool lastSyncFailed, string entityName)
		{
			Percentage = percentage;
			LastSyncFailed = lastSyncFailed;
			EntityName = entityName;
		}

		public ProgressState(int percentage) : this(percentage, false, "")
		{
		}
	}
}
