/*
 * Two advance filter options, active or liquidated, numbered from 1.
 */
namespace Galdetec.App.Enum
{
	public enum AdvancesFilterEnum
    {
        ActiveAdvances = 1,
        LiquidatedAdvances = 2
    }
}
