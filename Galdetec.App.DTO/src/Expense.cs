using Galdetec.App.Core.Helpers;
using Galdetec.App.DTO.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.DTO {
	public static class EntityExtensions {
		/// <summary>
		/// Key is a 20-digit timestamp with microseconds, then an underscore and the MD5 of the
		/// entity. Forcing a new time requires a non-default date, or an exception is thrown.
		/// Without forcing, UpdatedAt is used, so two identical entities with equal UpdatedAt give
		/// the same hash.
		/// </summary>
		public static string GetDTOUniqueHash<TEntity>(this TEntity entity, bool generateNewHash = false, DateTime date = default(DateTime)) where TEntity : BaseModel, new()
			=> $"{(generateNewHash ? date != default(DateTime) ? date.ToString("yyyyMMddHHmmssffffff") : throw new Exception("The parameter date is required when generateNewHash is true") : entity.UpdatedAt.ToString("yyyyMMddHHmmssffffff"))}_{MD5.GetMd5String(entity)}";
	}

	public class Expense : SummarizedExpense {
		/// <summary>
		/// Amount currency id.
		/// </summary>
		public int? CurrencyId { get; set; }

		/// <summary>
		/// Origin amount currency id.
		/// </summary>
		public int? OriginCurrencyId { get; set; }

		/// <summary>
		/// Origin amount.
		/// </summary>
		public decimal? OriginAmmount { get; set; }

		/// <summary>
		/// Flag taken from the server, with no logic of its own here.
		/// </summary>
		public bool IsBankinterConciliation { get; set; }

        /// <summary>
        /// does the expense need a receipt if it hasn't been conciliated with a statement movement
        /// </summary>
        public bool NeedReceipt { get; set; }

		/// <summary>
		/// true if this expense is a referred to justificant and not to receipt.
		/// </summary>
		public bool IsJustificant { get; set; }

		/// <summary>
		/// When is justificant this is reference to the external id of the expense where it is referred.
		/// </summary>
		public string JustificantExternalId { get; set; }

		/// <summary>
		/// Image path loaded
		/// </summary>
		public string ImagePath { get; set; }

		/// <summary>
		/// Compresed image byte array.
		/// </summary>
		public byte[] ImageByteArray { get; set; }

		/// <summary>
		/// Image final generation date.
		/// </summary>
		public DateTime ImageURLGeneration { get; set; }

		/// <summary>
		/// True if the expense has an associated tip 
		/// </summary>
		public bool HasAssociatedTip { get; set; }

		/// <summary>
		/// Tax identification number, with no format check here.
		/// </summary>
		public string TIN { get; set; }

		public string InvoiceNumber { get; set; }

		/// <summary>
		/// Conciliated with bank movements external Ids.
		/// </summary>
		public IEnumerable<string> ConciliatedWithBankMovementsExternalIds { get; set; } = Enumerable.Empty<string>();

		public string FinalAmmountStr { get; set; }

		/// <summary>
		/// Null only for backward compatibility
		/// </summary>
		public ExpenseSourceEnum? Source { get; set; }

		public bool IsRealTimeReconcilable { get; set; }

		/// <summary>
		/// A null Source (older data) never counts as a bank movement.
		/// </summary>
		public bool IsBankMovement {
			get {
				return this.Source.HasValue && (this.Source.Value == ExpenseSourceEnum.CardTransaction || this.Source.Value == ExpenseSourceEnum.Payment);
			}
		}

		public bool BankMovementConciliated { get; set; }

		public bool TransactionCanceled { get; set; }
		public string UUID { get; set; }

		/// <summary>
		/// True as soon as any bank movement id is linked.
		/// </summary>
		public bool IsReconciled {
			get {
				return this.ConciliatedWithBankMovementsExternalIds.Any();
			}
		}

		public ImageToReconcile ImageToReconcile { get; set; }

		public PerDiemExpense PerDiem { get; set; }
	}

	/// <summary>
	/// Base64 holds the image data and Format names its encoding.
	/// </summary>
	public class ImageToReconcile {
		public string Seed { get; set; }
		public string Base64 { get; set; }
		public string Format { get; set; }
	}
}
