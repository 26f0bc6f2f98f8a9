using Galdetec.App.DTO;
using System.Collections.Generic;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Navigation parameters used to pass users list values to the impersonation page
    /// </summary>
    public class UserImpersonationParameters
    {
        /// <summary>
        /// Holds the users offered on the impersonation page. Each enumeration of it may reevaluate
        /// the source.
        /// </summary>
        public IEnumerable<ImpersonatedUser> ImpersonationUsers { get; set; }
    }
}
