/*
 * Four snackbar kinds with implicit values 0 to 3.
 */
namespace Galdetec.App.Enum
{
	public enum SnackbarType
	{
		Upload,
		BankMovement,
		PerDiem,
        Delegation
	}
}
