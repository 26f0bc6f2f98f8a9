/*
 * Results of reconciling or undoing a reconciliation, split into success and failure and numbered
 * 0 to 4.
 */
namespace Galdetec.App.Enum
{
	public enum ReconciliationResultsEnum
	{
		ReconciliationWentOK = 0,
		ReconciliationWentWrong = 1,
		ReconciliationWithoutJustifyWentOK = 2,
		UndoingReconciliationWentOK = 3,
		UndoingReconciliationWentWrong = 4,
	}
}
