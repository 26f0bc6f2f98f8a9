/*
 * Sign-in kinds a company can use; None is zero, the enum's default value.
 */
namespace Galdetec.Service.Http.Enum
{
    public enum CompanySignInTypeEnum
    {
        None = 0,
        Pasword = 1,
        NetworkCredentials = 2,
        SAML = 3
    }
}
