namespace Galdetec.App.DTO
{
    /// <summary>
    /// Language master.
    /// </summary>
    /// <seealso cref="Galdetec.App.DTO.BaseModel" />
    public class Language : BaseModel
    {
        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }
    }
}
