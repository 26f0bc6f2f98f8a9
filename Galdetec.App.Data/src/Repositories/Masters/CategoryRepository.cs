/*
 * Reads and writes Category rows in the local SQLite database, converting between the entity and
 * DTO types with the inherited AutoMapper instance on each read and write. Every method holds
 * Locker.Object for its whole body, so calls through this lock from different threads run one
 * after another. The list versions of Add and Update call the single-item versions and so take
 * that lock again; C# locks are re-entrant for the same thread, so this does not block. Reads and
 * the count use a query cached at construction, while the delete and hit methods use the inherited
 * _table.
 */
using Galdetec.App.Core;
using Galdetec.App.DTO;
using Galdetec.App.Data.Entities;
using System.Linq;
using System.Collections.Generic;
using System;
using SQLite;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;
using AutoMapper;
using Galdetec.App.Data.Repositories.Interfaces;

namespace Galdetec.App.Data.Repositories.Masters
{
	public class CategoryRepository : BaseOneWaySynchronizableRepository<Galdetec.App.DTO.Category, Galdetec.App.Data.Entities.Category>, ICategoryRepository
	{
		/// <summary>
		/// Query over the Category table, built once in the constructor and reused by the read and
		/// count methods.
		/// </summary>
		private readonly TableQuery<Entities.Category> _categoryTable;

		public CategoryRepository(IDatabase context, ISecureManager secureManager, ITimeHandler timeHandler) : base(context, secureManager, timeHandler)
		{
			// _context must be set before the next line, which builds the table query from it.
			_context = context.Connection;
			_categoryTable = _context.Table<Entities.Category>();
		}

		public override Galdetec.App.DTO.Category FirstOrDefault()
		{
			lock (Locker.Object)
			{
				var dto = _categoryTable.FirstOrDefault();
				return _mapper.Map<Entities.Category, Galdetec.App.DTO.Category>(dto);
			}
		}

		public override Galdetec.App.DTO.Category FirstOrDefault(Func<Galdetec.App.Data.Entities.Category, bool> specification)
		{
			lock (Locker.Object)
			{
				// The specification is a delegate, not an expression tree, so it cannot become
				// SQL; this is the LINQ-to-objects FirstOrDefault, which reads rows from the table
				// and tests each one in memory until one matches.
				var dto = _categoryTable.FirstOrDefault(specification);
				return _mapper.Map<Entities.Category, Galdetec.App.DTO.Category>(dto);
			}
		}

		public override IEnumerable<Galdetec.App.DTO.Category> Select()
		{
			lock (Locker.Object)
			{
				var listDto = _categoryTable;
				List<Galdetec.App.DTO.Category> response = new List<Galdetec.App.DTO.Category>();
				// Any runs its own query before the loop reads the table again; with no rows the
				// result is an empty list, not null.
				if (listDto.Any())
				{
					foreach (var dto in listDto)
					{
						var item = _mapper.Map<Entities.Category, Galdetec.App.DTO.Category>(dto);
						response.Add(item);
					}
				}
				return response;
			}
		}

		public override IEnumerable<Galdetec.App.DTO.Category> Select(Func<Galdetec.App.Data.Entities.Category, bool> specification)
		{
			lock (Locker.Object)
			{
				// Where with a delegate filters in memory after rows are read, so every row passes
				// through the filter; no match gives an empty list.
				var listDto = _categoryTable.Where(specification);
				List<Galdetec.App.DTO.Category> response = new List<Galdetec.App.DTO.Category>();
				foreach (var dto in listDto)
				{
					var item = _mapper.Map<Entities.Category, Galdetec.App.DTO.Category>(dto);
					response.Add(item);
				}
				return response;
			}
		}

		public override Galdetec.App.DTO.Category Add(Galdetec.App.DTO.Category item, Int32 retry = 0)
		{
			lock (Locker.Object)
			{
				var dto = _mapper.Map<Galdetec.App.DTO.Category, Entities.Category>(item);
				// When the mapping yields null, nothing is inserted and neither hook runs.
				if (dto != null)
				{
					OnAdding(dto);
					_context.Insert(dto);
					OnAdded(dto);
				}
				// The result is mapped from the entity after the insert and both hooks, so any
				// value they set on it, such as a key the insert assigns, reaches the caller.
				return _mapper.Map<Entities.Category, Galdetec.App.DTO.Category>(dto);
			}
		}

		public override IEnumerable<Galdetec.App.DTO.Category> Add(IEnumerable<Galdetec.App.DTO.Category> items, Int32 retry = 0)
		{
			lock (Locker.Object)
			{
				List<Galdetec.App.DTO.Category> result = new List<Galdetec.App.DTO.Category>();
				foreach (var item in items)
				{
					// Items are inserted one at a time with no shared transaction, so if one
					// fails, the items before it stay stored.
					result.Add(Add(item));
				}
				return result.AsEnumerable();
			}
		}

		public override Galdetec.App.DTO.Category Update(Galdetec.App.DTO.Category item, Int32 retry = 0)
		{
			lock (Locker.Object)
			{
				var dto = _mapper.Map<Galdetec.App.DTO.Category, Entities.Category>(item);
				if (dto != null)
				{
					OnUpdating(dto);
					// sqlite-net updates the row whose primary key matches the entity's key.
					_context.Update(dto);
					OnUpdated(dto);
				}
				return _mapper.Map<Entities.Category, Galdetec.App.DTO.Category>(dto);
			}
		}

		public override IEnumerable<Galdetec.App.DTO.Category> Update(IEnumerable<Galdetec.App.DTO.Category> items, Int32 retry = 0)
		{
			lock (Locker.Object)
			{
				List<Galdetec.App.DTO.Category> result = new List<Galdetec.App.DTO.Category>();
				foreach (var item in items)
				{
					result.Add(Update(item));
				}
				return result.AsEnumerable();
			}
		}

		public override void DeleteAll()
		{
			lock (Locker.Object)
			{
				// Removes every Category row, for all profiles.
				_context.DeleteAll<Entities.Category>();
			}
		}

		public void DeleteByUserId(int userId, int idProfile)
		{
			lock (Locker.Object)
			{
				// Both values must match, so the same user under another profile keeps its
				// categories.
				_table.Delete(i => i.UserId == userId && i.IdProfile == idProfile);
			}
		}

		public override int Count()
		{
			lock (Locker.Object)
			{
				// Counts every row in the table, with no profile filter.
				return _categoryTable.Count();
			}
		}

		public void IncreaseHit(string text, int? extraId = null)
		{
			lock (Locker.Object)
			{
				Int32 profileId = GetProfileId();
				// Only the first row whose IdProfile matches the current profile and whose Name
				// equals text exactly is changed; an unknown name changes nothing.
				Entities.Category cs = _table.FirstOrDefault(x => x.IdProfile == profileId && x.Name == text);
				if (cs != null)
				{
					// Read and write happen inside the same lock, so two calls through it cannot
					// lose a hit: Hits 4 becomes 5, then 6.
					cs.Hits = cs.Hits + 1;
					_context.Update(cs);
				}
			}
		}
	}
}
