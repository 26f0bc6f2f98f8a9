/*
 * Date range choices; the last four members are aliases that share the values of the first four.
 */
namespace Galdetec.App.Enum
{
	public enum DateTypeEnum
	{
		All,
		TodayAndPast,
		TodayAndFuture,
		OnlyPast,
		Past = TodayAndPast,
		Future = TodayAndFuture,
		FutureWOToda = OnlyPast,
		None = All
	}
}
