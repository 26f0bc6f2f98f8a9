namespace Galdetec.App.DTO
{
    /// <summary>
    /// Payment type.
    /// </summary>
    /// <seealso cref="Galdetec.App.DTO.BaseModel" />
    public class PaymentType : BaseModel
    {
        /// <summary>
        /// ConciliationType values; OffLine is the real-time reconcilable type.
        /// </summary>
        public enum PaymentTypeConciliationType
        {
            OffLine = 2
        }

        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Payment type name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Is repayable?
        /// </summary>
        public bool IsRepayable { get; set; }

        /// <summary>
        ///     Is bank reconcilable?
        /// </summary>
        public bool IsReconcilable { get; set; }

        /// <summary>
        /// Use to search in cache
        /// </summary>
        public int UserId { get; set; }
		
        /// <summary>
        /// Use the default mileage only
        /// </summary>
        public bool MileageDefaultsOnly { get; set; }

		/// <summary>
		/// How many times the payment type has been used historically by the current user
		/// </summary>
		public int Hits { get; set; }

        /// <summary>
        /// determine if the conciliation with a real time card transaction will be auto reconcilable, manual reconcilable or by tip
        /// </summary>
        public int? ConciliationType { get; set; }

        /// <summary>
        /// This payment type can only be used with Integrations
        /// </summary>
        public bool OnlyIntegrations { get; set; }
    }
}
