/*
 * Describes one record of a combined dynamic field: its identifier, its name, whether it is
 * required, its field type, its source identifier and the child field view models it holds.
 */
using Galdetec.App.DTO;
using Galdetec.App.ViewModels.DynamicFields;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class CombinedDynamicFieldRecordViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsRequired { get; set; }
        public DynamicFieldTypeEnum Type { get; set; }
        public int DynamicFieldSourceId { get; set; }
        public ObservableCollection<DynamicFieldViewModel> DynamicFieldViewModel { get; set; }
    }
}
