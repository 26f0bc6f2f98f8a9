/*
 * Feedback ratings from Good to Bad, with None as the zero default.
 */
namespace Galdetec.App.Enum
{
	public enum FeedbackEnum
	{
		None = 0,
		Good = 1,
		Normal = 2,
		Bad = 3
	}
}
