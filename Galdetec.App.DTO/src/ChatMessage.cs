/*
 * Holds one chat message for display: the sender name, the text, whether it is the user's own, a
 * date kept as a string, and up to three label and URL pairs.
 */
using Newtonsoft.Json;

namespace Galdetec.App.DTO {
	public class ChatMessage {
		public string Name { get; set; }
		public string Message { get; set; }
		public bool IsMine { get; set; }
		public string Date { get; set; }
		public bool IsFirstMessage { get; set; }
		public string Label1 { get; set; }
		public string Url1 { get; set; }
		public string Label2 { get; set; }
		public string Url2 { get; set; }
		public string Label3 { get; set; }
		public string Url3 { get; set; }
	}
}
