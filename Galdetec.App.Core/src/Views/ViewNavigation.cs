/*
 * Navigation service that turns view model types into pages through IViewFactory and pushes them.
 * The target stack is the Detail page's stack when MainPage is a MasterDetailPage, otherwise
 * MainPage's own stack. Several operations run behind a tap lock: both PushAsync overloads, the
 * parameterized PushModalAsync and InsertPageBeforeNavigate. A request made while another is still
 * awaiting is dropped, not queued. PushMain swaps the Detail page. PushRootAsync and
 * PushFirstActivityAsync replace MainPage with pages from the startup provider, which must be set
 * first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Dtos;
using Galdetec.App.Core.ViewModels;
using Xamarin.Forms;

namespace Galdetec.App.Core.Views
{
   public class ViewNavigation : IViewNavigation, ITapLockMixin
    {
        private readonly IViewFactory _factory;
        /// <summary>
        /// The tap-lock extension methods read this property, set Locked and assign it back.
        /// </summary>
        TapLockMixinVars ITapLockMixin.TapLockMixinVars { get; set; }

        /// <summary>
        /// Re-evaluated on each access, so it follows whichever Detail page is current.
        /// </summary>
        private INavigation _navigator
        {
            get
            {
                if (Application.Current.MainPage is MasterDetailPage)
                    return (Application.Current.MainPage as MasterDetailPage).Detail.Navigation;
                else
                    return Application.Current.MainPage.Navigation;
            }
        }
        private IStartupPageProvider _startupPageProvider;

        public ViewNavigation(IViewFactory factory)
        {
            _factory = factory;
        }

        public void SetStartupPageProvider(IStartupPageProvider provider)
        {
            _startupPageProvider = provider;
        }

        public void PushMain<TViewModel>() where TViewModel : BaseViewModel
        {
            // Only acts when MainPage is a MasterDetailPage whose shown view model is not already
            // TViewModel. The Detail page must be a NavigationPage, or the cast throws.
            if (Application.Current.MainPage is MasterDetailPage masterPage && ((((NavigationPage)masterPage.Detail).CurrentPage.BindingContext).GetType() != typeof(TViewModel)))
            {
                var newPage = new NavigationPage(GetPageFromViewModel<TViewModel>());
                // The new NavigationPage copies the old Detail's style so the bar keeps its look.
                newPage.Style = ((NavigationPage)masterPage.Detail).Style;
                masterPage.Detail = newPage;
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this always replaces Detail, even when TViewModel is
        /// already shown.
        /// </summary>
        public void PushMain<TViewModel, TParam>(TParam parameters = null)
            where TViewModel : BaseViewModel
            where TParam : class, new()
        {
            if (!(Application.Current.MainPage is MasterDetailPage masterPage))
                return;

            var newPage = new NavigationPage(GetPageFromViewModel<TViewModel, TParam>(parameters));
            newPage.Style = ((NavigationPage)masterPage.Detail).Style;
            masterPage.Detail = newPage;
        }

        public async Task PushAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            await ExecuteInterlockedNavigation(async () =>
            {
                var page = GetPageFromViewModel<TViewModel>();
                await _navigator.PushAsync(page);
            });
        }

        public async Task PushAsync<TViewModel, TParam>(TParam parameters = null) where TViewModel : BaseViewModel where TParam : class, new()
        {
            await ExecuteInterlockedNavigation(async () =>
            {
                var page = GetPageFromViewModel<TViewModel, TParam>(parameters);
                await _navigator.PushAsync(page);
            });
        }

        public async Task PopAsync()
        {
            await _navigator.PopAsync();
        }

        /// <summary>
        /// Not interlocked, so rapid repeated calls can each push a modal.
        /// </summary>
        public async Task PushModalAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            var page = GetPageFromViewModel<TViewModel>();

            await _navigator.PushModalAsync(page);
        }

        public async Task PushModalAsync<TViewModel, TParam>(TParam parameters = null)
            where TViewModel : BaseViewModel
            where TParam : class, new()
        {
            await ExecuteInterlockedNavigation(async () =>
            {
                var page = GetPageFromViewModel<TViewModel, TParam>(parameters);
                await _navigator.PushModalAsync(page);
            });
        }

        /// <summary>
        /// Synchronous despite its name. isLogged is true when the current stack has pages and
        /// false when MainPage is still null.
        /// </summary>
        public void PushRootAsync()
        {
            var isLogged = false;
            if (Application.Current.MainPage != null)
                isLogged = _navigator.NavigationStack.Any();

            var page = _startupPageProvider.GetStartupPage(_factory, isLogged);
            Application.Current.MainPage = page;
        }

        public void PushFirstActivityAsync()
        {
            Page page = _startupPageProvider.GetFirstActivityPage(_factory);
            Application.Current.MainPage = page;
        }

        private Page GetPageFromViewModel<TViewModel>() where TViewModel : BaseViewModel
        {
            return _factory.CreatePage<TViewModel>();
        }

        private Page GetPageFromViewModel<TViewModel, TParam>(TParam parameters = null)
            where TViewModel : BaseViewModel
            where TParam : class, new()
        {
            return _factory.CreatePage<TViewModel, TParam>(parameters);
        }

        private async Task ExecuteInterlockedNavigation(Func<Task> action)
        {
            // When the lock is already held, the action is skipped and the returned task completes
            // at once. The finally block releases the lock even if navigation throws.
            if (this.AcquireTapLock())
            {
                try
                {
                    await action();
                }
                finally
                {
                    this.ReleaseTapLock();
                }
            }
        }

        /// <summary>
        /// Returns the top of the non-modal stack, or null when it is empty.
        /// </summary>
        public Page GetCurrentPage()
        {
            return _navigator.NavigationStack.LastOrDefault();
        }

        public async Task InsertPageBeforeNavigate<TViewModelBefore, TParamBefore, TViewModel, TParam>(TParamBefore parametersPageBefore, TParam parameters)
            where TViewModelBefore : BaseViewModel
            where TParamBefore : class, new()
            where TViewModel : BaseViewModel
            where TParam : class, new()
        {
            await ExecuteInterlockedNavigation(async () =>
            {
                // Both pages are created and activated before anything is pushed.
                var pageBefore = GetPageFromViewModel<TViewModelBefore, TParamBefore>(parametersPageBefore);
                var page = GetPageFromViewModel<TViewModel, TParam>(parameters);
                await _navigator.PushAsync(page);
                // The earlier page is inserted only when its parameters are non-null; otherwise it
                // is built and discarded. For example, with stack [A], B is pushed to give [A, B],
                // then P is inserted to give [A, P, B], so going back from B shows P.
                if (parametersPageBefore != null)
                    _navigator.InsertPageBefore(pageBefore, page);
            });
        }
    }

   /// <summary>
   /// Extension methods that use the Locked flag in TapLockMixinVars as a single-entry guard.
   /// </summary>
   public static class TapLockMixinExtensions
   {
       public static bool AcquireTapLock(this ITapLockMixin obj)
       {
           var vars = obj.TapLockMixinVars;
           if (!vars.Locked)
           {
               vars.Locked = true;
               obj.TapLockMixinVars = vars;

               // Locked was just set, so this returns true.
               return vars.Locked;
           }

           return false;
       }

       public static void ReleaseTapLock(this ITapLockMixin obj)
       {
           var vars = obj.TapLockMixinVars;
           vars.Locked = false;
           obj.TapLockMixinVars = vars;
       }
   }
}
