/*
 * Links an expense to a bank movement by their external ids, per profile.
 */
namespace Galdetec.App.DTO {
	public class ExpenseBankMovements {
		public int Id { get; set; }

		/// <summary>
		/// User id.
		/// </summary>
		public int IdProfile { get; set; }

		public string ExpenseExternalId { get; set; }

		public string BankMovementExternalId { get; set; }
	}
}
