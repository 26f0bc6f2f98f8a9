/*
 * Advance-specific dynamic field type; it takes every column and the SyncId logic from
 * DynamicField.
 */
namespace Galdetec.App.Data.Entities
{
    public class AdvanceDynamicField : DynamicField
    {
    }
}
