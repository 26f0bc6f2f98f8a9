using System;
using Galdetec.App.Core.Managers;

namespace Galdetec.App.Core.Helpers
{
    /// <summary>
    /// The server's UTC time: the device clock moved by the gap between the server and device
    /// clocks stored as a pair at sign-in and profile synchronization. Without the pair, the device
    /// clock is used as it is.
    /// </summary>
    public class TimeHandler : ITimeHandler
    {
        private readonly ISecureManager _secureManager;

        public TimeHandler(ISecureManager secureManager)
        {
            _secureManager = secureManager;
        }

        public DateTime GetUTCDate()
        {
            var localReference = _secureManager.GetLocalUtcReference();
            var realReference = _secureManager.GetRealUtcReference();
            if (localReference == DateTime.MinValue || realReference == DateTime.MinValue)
            {
                return DateTime.UtcNow;
            }
            return DateTime.UtcNow + (realReference - localReference);
        }
    }
}
