/*
 * Marks a picker entry as favourite, normal or filtered, with values starting at zero.
 */
namespace Galdetec.App.Components
{
    public enum ExtendedPickerValueType
    {
        Favourite = 0,
        Normal = 1,
        Filtered = 2
    }
}
