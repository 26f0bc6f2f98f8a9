/*
 * String key-and-value pair, plus whatever BaseApiModel contributes.
 */
namespace Galdetec.Service.Http.Models
{
    public class ResourceApiModel : BaseApiModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
