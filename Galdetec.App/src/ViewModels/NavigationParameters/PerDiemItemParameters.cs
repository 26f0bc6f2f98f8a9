namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Encapsulates the navigation parameters used to edit a per diem item
    /// </summary>
    public class PerDiemItemParameters : DetailsListParameters
    {
        /// <summary>
        /// Gets or sets the per diem item identifier
        /// </summary>
        public int PerDiemItemId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether if this item is selected or not 
        /// </summary>
        public bool IsItemSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether if this item is enabled or not 
        /// </summary>
        public bool IsItemEnabled { get; set; }
    }
}
