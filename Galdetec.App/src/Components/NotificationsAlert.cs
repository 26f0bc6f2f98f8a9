/*
 * Keeps a shown or hidden flag and pushes it to the OnDraw callback on the main thread; Show and
 * Hide set the flag before refreshing.
 */
using System;
using Galdetec.App.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class NotificationsAlert : INotificationsAlert
    {
        public Action<bool> OnDraw { get; set; }
        public bool IsShown { get; private set; }

        public void Show()
        {
            IsShown = true;
            Refresh();
        }

        public void Hide()
        {
            IsShown = false;
            Refresh();
        }

        public void Refresh()
        {
            if (OnDraw != null)
            {
                // IsShown is read when the queued call runs, not when it is queued.
                Device.BeginInvokeOnMainThread(() => OnDraw?.Invoke(IsShown));
            }
        }
    }
}
