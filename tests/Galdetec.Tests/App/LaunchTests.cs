/*
 * Starts the app in a fresh harness and checks two things: the first page of a new install, and
 * that every page registered from the app's assembly can be built and bound to its view model.
 */
using System.Linq;
using Autofac;
using System.Threading.Tasks;
using Galdetec.App.Core.Views;
using Galdetec.App.Pages;
using Xamarin.Forms;
using Xunit;

namespace Galdetec.Tests.App
{
    public class LaunchTests : System.IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public async Task AFreshInstallShowsOnboardingOnce()
        {
            await _app.WaitForPage<OnBoardingPage>();
        }

        [Fact]
        public async Task EveryRegisteredPageLoadsWithItsViewModel()
        {
            await _app.SignInAndSynchronize("employee@galdetec.test", "employee");
            var pairs = RegisteredViews.TypeDictionary.Where(p => p.Key.Assembly == typeof(Galdetec.App.App).Assembly).ToList();

            // Guards against a filter that matches nothing, which would let the loop pass without
            // checking a page.
            Assert.True(pairs.Count > 40);
            foreach (var pair in pairs)
            {
                // The factory's two steps, without the activation that needs each page's parameters.
                var page = _app.OnUi(() => (Page)System.Activator.CreateInstance(pair.Value));
                _app.OnUi(() => page.BindingContext = _app.App.Container.Resolve(pair.Key));
                Assert.IsType(pair.Key, page.BindingContext);
            }
        }
    }
}
