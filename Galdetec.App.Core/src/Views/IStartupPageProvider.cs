using Xamarin.Forms;

namespace Galdetec.App.Core.Views
{
    /// <summary>
    /// Chooses the root page; the application implements it and ViewNavigation asks it.
    /// </summary>
    public interface IStartupPageProvider
    {
        Page GetStartupPage(IViewFactory viewFactory, bool comesFromLoadingPage);

        Page GetFirstActivityPage(IViewFactory viewFactory);
    }
}
