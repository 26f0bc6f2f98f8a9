namespace Galdetec.App.DTO
{
    /// <summary>
    /// Currency master.
    /// </summary>
    /// <seealso cref="Galdetec.App.DTO.BaseModel" />
    public class Currency : BaseModel
    {
        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Code, e.g. "EUR".
        /// </summary>
        public string Code { get; set; }

        public string Sign { get; set; }

        public int DecimalNumbers { get; set; }

        /// <summary>
        /// How many times the currency has been used historically by the current user
        /// </summary>
        public int Hits { get; set; }

        public decimal? ExchangeRate { get; set; }
    }
}
