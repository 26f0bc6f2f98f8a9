/*
 * Declares a class with only an empty parameterless constructor; it has no base repository, no
 * fields and no methods.
 */
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Mapper;

namespace Galdetec.App.Data.Repositories
{
	public class SummarizedSummarizedExpenseRepository
	{
		public SummarizedSummarizedExpenseRepository()
		{
		}

	}
}
