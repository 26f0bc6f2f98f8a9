/*
 * Declares recording a named analytics event with optional string properties.
 */
using System.Collections.Generic;

namespace Galdetec.App.Managers.Interfaces
{
    public interface ITrackEventManager
    {
        void TrackEvent(string name, Dictionary<string, string> properties = null);
    }
}
