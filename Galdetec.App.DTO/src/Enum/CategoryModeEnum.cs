/*
 * Codes the two category display modes; an unset value, zero, has no name.
 */
namespace Galdetec.App.DTO.Enum
{
    public enum CategoryModeEnum
    {
        ShowSingleLine = 1,
        ShowDoubleLine = 2
    }
}
