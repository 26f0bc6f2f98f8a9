/*
 * Wraps an API result: an optional ErrorResponse, a CustomMessage that starts empty rather than
 * null, and, in the generic form, Data.
 */
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    public class BaseApiResponseApiModel
    {
        public ErrorResponse? ErrorResponse { get; set; }

        public string CustomMessage { get; set; } = string.Empty;
    }

    public class BaseApiResponseApiModel<T> : BaseApiResponseApiModel
    {
        public T Data { get; set; }
    }
}
