/*
 * Launches LongRunningTaskService as a started Android service through the application context.
 * The service is unbound, and when it is destroyed it acts on its cancellation token source if one
 * has been set.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Galdetec.App.Interfaces;
using System.Threading.Tasks;

namespace Galdetec.App.Droid.Providers
{
    public class Backgrounding : IBackgrounding
    {
        public void StartTask(Task task)
        {
            // The intent targets the service by type, and the application context lets it start
            // without an activity.
            var intent = new Intent(Application.Context, typeof(LongRunningTaskService));
            Application.Context.StartService(intent);
        }
    }

    [Service(Exported = true)]
    public class LongRunningTaskService : Android.App.Service
    {
        System.Threading.CancellationTokenSource _cts;

        public override IBinder OnBind(Intent intent)
        {
            // Return null because this is an unbound service.
            return null;
        }

        public override void OnDestroy()
        {
            // Nothing in this class assigns _cts, so this block runs only if a token source has
            // been set on the instance.
            if (_cts != null)
            {
                _cts.Token.ThrowIfCancellationRequested();
                _cts.Cancel();
            }
            base.OnDestroy();
        }
    }
}
