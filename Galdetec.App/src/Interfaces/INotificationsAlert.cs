/*
 * Declares a showable alert with a visibility flag, a refresh call and a settable OnDraw callback
 * that takes a bool.
 */
using System;
namespace Galdetec.App.Interfaces
{
    public interface INotificationsAlert
    {
        bool IsShown { get; }

        Action<bool> OnDraw { get; set; }

        void Show();
        void Hide();
        void Refresh();
    }
}
