/*
 * Creates the page registered for a view model, optionally passing parameters to it.
 */
using Galdetec.App.Core.ViewModels;

namespace Galdetec.App.Core.Views
{
    public interface IViewFactory
    {
        BaseContentPage CreatePage<TViewModel>() where TViewModel : BaseViewModel;

        BaseContentPage CreatePage<TViewModel, TParam>(TParam parameters) where TViewModel : BaseViewModel;
    }
}
