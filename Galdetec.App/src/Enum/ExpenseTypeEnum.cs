/*
 * Expense kind filter: All, Manually or Mileage, numbered from 0.
 */
namespace Galdetec.App.Enum
{
	public enum ExpenseTypeEnum
	{
		All,
		Manually,
		Mileage
	}
}
