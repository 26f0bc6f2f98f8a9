// Stand-in for the Xamarin.Plugin.FirebaseRemoteConfig package: only the members Galdetec calls.
using System.Threading.Tasks;

namespace Xamarin.Plugin.FirebaseRemoteConfig
{
    public interface IFirebaseRemoteConfig
    {
        void Init(bool developerModeEnabled = false);

        Task FetchAsync(long cacheExpiration);

        void ActivateFetched();

        bool GetBool(string key);
    }
}
