/*
 * Contract for checking whether a token's expiry time has passed, and for reacting afterwards
 * through an identity server service.
 */
using System;
using System.Threading.Tasks;
using Galdetec.Service.Http.Interfaces;

namespace Galdetec.Service.Http
{
    public interface ITokenExpirationHandler
    {
        bool IsTokenExpired(DateTime expirationTimeToken);
        Task OnTokenExpired(IIdentityServerService identityServerService);
    }
}
