/*
 * Checks a Xamarin.Essentials permission and requests it only when it is not already granted. It
 * returns whichever status came last.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Galdetec.App.Helpers
{
    public static class PermissionsExtension
    {
        public static async Task<PermissionStatus> CheckAndRequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<TPermission>();
            // Any non-granted status, such as denied or unknown, triggers a request.
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<TPermission>();
            }

            return status;
        }
    }
}
