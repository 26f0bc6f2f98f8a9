using System.Collections.Generic;

namespace Galdetec.App.DTO
{
    /// <summary>
    /// Custom VAT rate with the categories it applies to and its percentage periods.
    /// </summary>
    /// <seealso cref="Galdetec.App.DTO.BaseModel" />
    public class CustomVATRate : BaseModel
    {
        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id { get; set; }

        public bool Active { get; set; }

        public IEnumerable<int> CategoryIds { get; set; }

        public string Code { get; set; }

        public IEnumerable<int> DefaultCategoryIds { get; set; }

        public IEnumerable<CustomVATRatePeriod> Periods { get; set; }

        public string Name { get; set; }
    }
}
