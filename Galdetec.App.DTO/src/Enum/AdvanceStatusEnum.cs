/*
 * Lists advance states as codes 0 to 5, with Initial as the zero default.
 */
using System;
using System.Net.Http;
namespace Galdetec.App.DTO.Enum
{
    public enum AdvanceStatusEnum
    {
        Initial = 0,
        Requested = 1,
        Current = 2,
        Rejected = 3,
        Liquidated = 4,
        Approved = 5
    }
}
