/*
 * Link row pairing a profile with a group, identified locally only by an autoincrement key.
 */
using Galdetec.App.Core.Infrastructure;
using SQLite;

namespace Galdetec.App.Data.Entities
{
	public class UserGroup : IDataEntity
	{
		[PrimaryKey, AutoIncrement]
        public int IdRepository { get; set; }

        public int ProfileId { get; set; }

        public int GroupId { get; set; }
	}
}
