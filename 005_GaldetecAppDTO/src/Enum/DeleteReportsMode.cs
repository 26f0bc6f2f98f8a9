using System;
namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// NoMode is 0, so an unset DeleteReportsMode reads as NoMode.
    /// </summary>
    public enum DeleteReportsMode
    {
        NoMode = 0,
        UserMode = 1,
        CustomerMode = 2,
    }
}
