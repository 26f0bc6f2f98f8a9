using System;
namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// none is 0, so an unset DeleteReportsMode reads as none.
    /// </summary>
    public enum DeleteReportsMode
    {
        none = 0,
        UserMode = 1,
        CustomerMode = 2,
        Disable = 3,
    }
}
