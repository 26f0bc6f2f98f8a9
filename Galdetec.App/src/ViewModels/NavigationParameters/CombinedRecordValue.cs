/*
 * Flat value of one combined-field record, naming its source field by type and identifier and
 * carrying the entered value, code and related identifiers as strings.
 */
using Galdetec.App.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class CombinedRecordValue
    {
        public DynamicFieldTypeEnum DynamicFieldSourceType { get; set; }
        public int DynamicFieldSourceId { get; set; }
        public string Value { get; set; }
        public string CodeValue { get; set; }
        public string ItemId { get; set; }
        public string Detail { get; set; }
        public string AnalyticalAxisValueId { get; set; }
    }
}
