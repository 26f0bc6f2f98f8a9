/*
 * Three validation target kinds numbered 1 to 3; no member has the value 0.
 */
namespace Galdetec.App.Enum
{
	public enum FieldValidationTypeEnum
	{
		Label = 1,
		CurrencyButton = 2,
        ExtendedLabel = 3
	}
}
