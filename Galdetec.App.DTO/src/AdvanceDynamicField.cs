/*
 * Subclass of DynamicField that adds no members of its own.
 */
namespace Galdetec.App.DTO
{
    public class AdvanceDynamicField : DynamicField
    {
    }
}
