/*
 * Forwards named events and their optional properties directly to App Center Analytics; a null
 * property dictionary is passed through unchanged.
 */
using Galdetec.App.Managers.Interfaces;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;

namespace Galdetec.App.Managers
{
    public class TrackEventManager : ITrackEventManager
    {

        public void TrackEvent(string name, Dictionary<string, string> properties = null)
        {
            Analytics.TrackEvent(name, properties);
        }
    }
}
