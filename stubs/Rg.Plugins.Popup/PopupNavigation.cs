// Stand-in for the Rg.Plugins.Popup package: only the members Galdetec calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Holds the popups shown over the current page, newest last. A pushed popup appears and a
    /// popped one disappears, as on the device; there is no renderer to draw them.
    /// </summary>
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        private class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack
            {
                get
                {
                    lock (_stack)
                    {
                        return _stack.ToArray();
                    }
                }
            }

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                lock (_stack)
                {
                    _stack.Add(page);
                }

                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                PopupPage[] popped;
                lock (_stack)
                {
                    popped = _stack.ToArray();
                    _stack.Clear();
                }

                for (int i = popped.Length - 1; i >= 0; i--)
                {
                    popped[i].SendDisappearing();
                }

                return Task.CompletedTask;
            }
        }
    }
}
