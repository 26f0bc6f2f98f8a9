/*
 * Supplies the current UTC date and time through a replaceable interface.
 */
using System;

namespace Galdetec.App.Core.Helpers
{
    public interface ITimeHandler
    {
        DateTime GetUTCDate();
    }
}
