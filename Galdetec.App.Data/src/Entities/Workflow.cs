/*
 * Synchronizable workflow row with a local autoincrement key, a synchronized Id and a Hits
 * counter. It also records digital and electronic requester signature requirements and a workflow
 * type.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.DTO.Enum;
using SQLite;

namespace Galdetec.App.Data.Entities
{
	public class Workflow : SynchronizableDataEntity
	{
		[PrimaryKey, AutoIncrement]
		public int IdRepository { get; set; }

		[SynchronizationKey]
		public int Id { get; set; }

		public string Name { get; set; }

		public int Hits { get; set; }

		public bool RequesterDigitalSignatureRequired { get; set; }
		public bool RequesterElectronicSignatureRequired { get; set; }

		public WorkflowTypeEnum Type { get; set; }
	}
}
