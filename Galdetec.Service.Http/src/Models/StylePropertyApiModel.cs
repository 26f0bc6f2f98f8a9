/*
 * One style property held as an id with a key string and a value string.
 */
namespace Galdetec.Service.Http.Models
{
    public class StylePropertyApiModel
    {
        public int Id { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
