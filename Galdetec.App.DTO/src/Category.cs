namespace Galdetec.App.DTO
{
    /// <summary>
    /// Hits records historical use and can be used for ordering.
    /// </summary>
    public class Category : BaseModel
    {
        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Category name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Only with KM.
        /// </summary>
        public bool OnlyKM { get; set; }

        /// <summary>
        /// Amount.
        /// </summary>
        public decimal Ammount { get; set; }

        /// <summary>
        /// If have parent.
        /// </summary>
        public int IdParentCategory { get; set; }

        /// <summary>
        /// User id.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Currency Id.
        /// </summary>
        public int CurrencyId { get; set; }

		/// <summary>
		/// Self limited
		/// </summary>
		public bool SelfLimited { get; set; }

		/// <summary>
		/// Self limited amount.
		/// </summary>
		public decimal SelfLimitedAmount { get; set; }

        /// <summary>
        /// If this category can be used as iva cuota
        /// </summary>
        public bool UseCuotaIVA { get; set; }

		/// <summary>
		/// Use the default mileage only
		/// </summary>
		public bool MileageDefaultsOnly { get; set; }

		/// <summary>
		/// How many times the category has been used historically by the current user
		/// </summary>
		public int Hits { get; set; }

        /// <summary>
        /// This category can only be used with the Real Time Cards(PerDiem)
        /// </summary>
        public bool OnlyPerDiem { get; set; }

        /// <summary>
        /// This category can only be used with Integrations
        /// </summary>
        public bool OnlyIntegrations { get; set; }
    }
}
