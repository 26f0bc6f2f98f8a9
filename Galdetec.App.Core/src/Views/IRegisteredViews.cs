/*
 * Map from view model types to page types: register a pair, test whether a view model has a page,
 * and get its page type.
 */
using System;
using Galdetec.App.Core.ViewModels;

namespace Galdetec.App.Core.Views
{
    public interface IRegisteredViews
    {
        void Add<TViewModel, TView>()
            where TViewModel : BaseViewModel
            where TView : BaseContentPage;

        bool ContainsKey<TViewModel>() where TViewModel : BaseViewModel;

        Type Get<TViewModel>() where TViewModel : BaseViewModel;
    }
}
