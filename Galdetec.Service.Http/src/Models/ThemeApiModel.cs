/*
 * A theme: a logo string and an ordered list of key-value style properties.
 */
using System.Collections.Generic;

namespace Galdetec.Service.Http.Models
{
    public class ThemeApiModel
    {
        public string Logo { get; set; }

        public IList<StylePropertyApiModel> StyleProperties { get; set; }
    }
}
