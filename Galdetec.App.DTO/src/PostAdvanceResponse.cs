/*
 * API response that adds an ExternalId to the shared error and message fields.
 */
namespace Galdetec.App.DTO {
	public class PostAdvanceResponse : BaseApiResponse {
		public int ExternalId { get; set; }
	}
}
