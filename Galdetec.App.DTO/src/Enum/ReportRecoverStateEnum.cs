/*
 * Codes report recovery states as 1 to 4, with zero unnamed.
 */
using System;
namespace Galdetec.App.DTO.Enum
{
    public enum ReportRecoverStateEnum
    {
        RecoveredFromApproved = 1,
        RecoveredFromPendingApproval = 2,
        Recovered = 3,
        Refused = 4
    }
}
