namespace Galdetec.App.DTO
{
    /// <summary>
    /// Mileage group: group of routes
    /// </summary>
    public class MileageGroup : BaseModel
    {
        /// <summary>
        /// Entity id
        /// </summary>
        public int Id { get; set; }
  		
        /// <summary>
        /// Group name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// How many times the group has been used historically by the current user
        /// </summary>
        public int Hits { get; set; }
  }
}
