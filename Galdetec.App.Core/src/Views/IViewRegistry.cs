/*
 * Registers which view model type goes with each page type.
 */
using Galdetec.App.Core.ViewModels;

namespace Galdetec.App.Core.Views
{
    public interface IViewRegistry
    {
        void Register<TView, TViewModel>()
            where TView : BaseContentPage
            where TViewModel : BaseViewModel;
    }
}
