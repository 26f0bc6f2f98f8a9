/*
 * Declares a single operation that loads NPS from a string and long pair.
 */
using System;
namespace Galdetec.App.Interfaces
{
    public interface INPSManager
    {
        void LoadNPS(Tuple<string, long> parametersNPS);
    }
}
