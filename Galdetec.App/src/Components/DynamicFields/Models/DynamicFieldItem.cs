/*
 * Holds one option of a dynamic field: an id and its text.
 */
namespace Galdetec.App.Components.DynamicFields.Models
{
    public class DynamicFieldItem
    {
        #region Properties

        public int Id { get; set; }

        public string Value { get; set; }

        #endregion
    }
}
