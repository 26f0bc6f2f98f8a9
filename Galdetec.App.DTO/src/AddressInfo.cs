namespace Galdetec.App.DTO
{
    /// <summary>
    /// One stop of a mileage route on the map page.
    /// </summary>
    public class AddressInfo
    {
        public string Address { get; set; }

        /// <summary>
        /// Position of the stop in the route, starting at 1.
        /// </summary>
        public int Order { get; set; }

        public bool IsValid { get; set; }

        /// <summary>
        /// True for the stop that cannot be edited, such as the closing stop of a round trip.
        /// </summary>
        public bool IsBlocked { get; set; }

        /// <summary>
        /// Places autocomplete session token.
        /// </summary>
        public string Token { get; set; }
    }
}
