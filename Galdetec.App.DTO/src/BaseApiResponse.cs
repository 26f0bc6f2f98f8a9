/*
 * Common API response with an optional error and a message defaulting to empty; the generic form
 * adds Data.
 */
using Galdetec.App.DTO.Enum;
using Galdetec.App.DTO;

namespace Galdetec.App.DTO {
	public class BaseApiResponse {
		public ErrorResponse? ErrorResponse { get; set; }
		public string CustomMessage { get; set; } = string.Empty;
	}

	public class BaseApiResponse<T> : BaseApiResponse {
		public T Data { get; set; }
	}
}
