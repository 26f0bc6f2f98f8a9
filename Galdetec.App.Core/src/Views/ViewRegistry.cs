/*
 * Pairs a page type with a view model type in the shared view map and registers the view model
 * with the Autofac builder as its own type. ViewFactory can then find the page and resolve the
 * view model. Registrations only take effect if they are made before the builder builds the
 * container.
 */
using Autofac;
using Galdetec.App.Core.ViewModels;

namespace Galdetec.App.Core.Views
{
    public class ViewRegistry : IViewRegistry
    {
        private readonly IRegisteredViews _registeredViews;

        private readonly ContainerBuilder _builder;

        public ViewRegistry(IRegisteredViews registeredViews, ContainerBuilder builder)
        {
            _registeredViews = registeredViews;
            _builder = builder;
        }

        public void Register<TView, TViewModel>()
            where TView : BaseContentPage
            where TViewModel : BaseViewModel
        {
            _registeredViews.Add<TViewModel, TView>();
            _builder.RegisterType<TViewModel>().AsSelf();
        }
    }
}
