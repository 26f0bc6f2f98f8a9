/*
 * Codes company sign-in kinds, with None as the zero default.
 */
using System;
namespace Galdetec.App.DTO.Enum
{
    public enum CompanySignInTypeEnum
    {
        None = 0,
        Pasword = 1,
        NetworkCredentials = 2,
        SAML = 3
    }
}
