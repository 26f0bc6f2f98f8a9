/*
 * Navigation contract keyed by view model type. Main, pushed and modal pages are found through
 * their view model, optionally with a parameters object created by new(). The startup page comes
 * from a provider that can be set.
 */
using System.Threading.Tasks;
using Galdetec.App.Core.ViewModels;
using Xamarin.Forms;

namespace Galdetec.App.Core.Views
{
    public interface IViewNavigation
    {
        void SetStartupPageProvider(IStartupPageProvider provider);

        void PushMain<TViewModel>() where TViewModel : BaseViewModel;

        void PushMain<TViewModel, TParam>(TParam parameters = null)
            where TViewModel : BaseViewModel
            where TParam : class, new();

        Task PushAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task PushAsync<TViewModel, TParam>(TParam parameters = null)
            where TViewModel : BaseViewModel
            where TParam : class, new();

        Task PopAsync();

        Task PushModalAsync<TViewModel>() where TViewModel : BaseViewModel;

        Task PushModalAsync<TViewModel, TParam>(TParam parameters = null)
            where TViewModel : BaseViewModel
            where TParam : class, new();

        void PushRootAsync();

        void PushFirstActivityAsync();

        Page GetCurrentPage();

        /// <summary>
        /// Takes two view model types, each with its own parameters, for the page inserted before
        /// and for the page navigated to.
        /// </summary>
        Task InsertPageBeforeNavigate<TViewModelBefore, TParamBefore, TViewModel, TParam>(TParamBefore parametersPageBefore, TParam parameters)
            where TViewModelBefore : BaseViewModel
            where TParamBefore : class, new()
            where TViewModel : BaseViewModel
            where TParam : class, new();
    }
}
