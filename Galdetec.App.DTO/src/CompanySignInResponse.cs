/*
 * Carries the company sign-in type together with a URL and a security token.
 */
using Galdetec.App.DTO.Enum;

namespace Galdetec.App.DTO {
	public class CompanySignInResponse {
		public CompanySignInTypeEnum CompanySignInType { get; set; }

		public string URL { get; set; }

		public string SecurityToken { get; set; }
	}
}
