using Galdetec.App.Core.Synchronization;
using Newtonsoft.Json;
using System;

namespace Galdetec.App.DTO {
	/// <summary>
	/// Base model.
	/// </summary>
	public abstract class BaseModel {
		/// <summary>
		/// User id.
		/// </summary>
		public int IdProfile { get; set; }

		/// <summary>
		/// Sync state.
		/// </summary>
		public SynchronizationState SyncState { get; set; }

		/// <summary>
		/// Realm id.
		/// </summary>
		public int IdRepository { get; set; }

		/// <summary>
		/// Updated at.
		/// </summary>
		public DateTime UpdatedAt { get; set; }

		/// <summary>
		/// Is removed?.
		/// </summary>
		public bool IsRemoved { get; set; }

		/// <summary>
		/// Omit
		/// </summary>
		public bool Persist { get; set; }
	}
}
