/*
 * Builds the page for a view model type. It looks up the page type in IRegisteredViews and creates
 * it with its parameterless constructor. It then sets the page's BindingContext to a view model
 * resolved from the container, passes any parameters to the view model and calls OnActivated. View
 * models marked with CacheViewModelAttribute get one page that is reused through a static cache
 * shared by every factory. The container and registry arrive through IContainerHost.SetContainer,
 * which must run before CreatePage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.ViewModels;
using Autofac;
using Xamarin.Forms;

namespace Galdetec.App.Core.Views
{
    public class ViewFactory : IViewFactory, IContainerHost
    {
        /// <summary>
        /// Static, so a cached page outlives any single factory and is reused for the rest of the
        /// process.
        /// </summary>
        private static readonly Dictionary<Type, BaseContentPage> CacheDictionary = new Dictionary<Type, BaseContentPage>();

        public ViewFactory()
        {
            Bootstrapper.InjectContainerToHost(this);
        }
        
        private IContainer container;
        private IRegisteredViews _registeredViews;

        public BaseContentPage CreatePage<TViewModel>() where TViewModel : BaseViewModel
        {
            if (!_registeredViews.ContainsKey<TViewModel>())
            {
                throw new InvalidOperationException("Unknown View for ViewModel");
            }

            var useCache = UsesCache<TViewModel>();
            // A cached page is returned unchanged: OnActivated is not called again for it.
            if (useCache && CacheDictionary.ContainsKey(typeof(TViewModel)))
            {
                return CacheDictionary[typeof(TViewModel)];
            }

            // Activator needs a public parameterless constructor on the registered page type.
            var newPage = Activator.CreateInstance(_registeredViews.Get<TViewModel>()) as BaseContentPage;

            // Each uncached call resolves the view model again; under Autofac's default
            // per-dependency lifetime that is a new instance.
            newPage.BindingContext = container.Resolve<TViewModel>();

            if (useCache && !CacheDictionary.ContainsKey(typeof(TViewModel)))
            {
                CacheDictionary.Add(typeof(TViewModel), newPage);
            }

            CallOnActivatedInViewModel(newPage);

            return newPage;
        }

        public BaseContentPage CreatePage<TViewModel, TParam>(TParam parameters) where TViewModel : BaseViewModel
        {
            if (!_registeredViews.ContainsKey<TViewModel>())
            {
                throw new InvalidOperationException("Unknown View for ViewModel");
            }

            var useCache = UsesCache<TViewModel>();
            // For a cached view model the parameters are ignored after the first call, because
            // Initialize never runs on the reused page.
            if (useCache && CacheDictionary.ContainsKey(typeof(TViewModel)))
            {
                return CacheDictionary[typeof(TViewModel)];
            }

            var newPage = Activator.CreateInstance(_registeredViews.Get<TViewModel>()) as BaseContentPage;

            newPage.BindingContext = container.Resolve<TViewModel>();

            if (useCache && !CacheDictionary.ContainsKey(typeof(TViewModel)))
            {
                CacheDictionary.Add(typeof(TViewModel), newPage);
            }

            // Initialize runs before OnActivated, so activation code can rely on the parameters
            // being set.
            CallInitializeParametersInViewModel(newPage, parameters);

            CallOnActivatedInViewModel(newPage);

            return newPage;
        }

        void IContainerHost.SetContainer(IContainer container)
        {
            this.container = container;
            this._registeredViews = container.Resolve<IRegisteredViews>();
        }

        private bool UsesCache<TViewModel>() where TViewModel : BaseViewModel
        {
            // The attribute is declared with Inherited = false, so a subclass of a cached view
            // model is not cached unless it carries the attribute itself.
            return typeof(TViewModel).GetTypeInfo().GetCustomAttribute<CacheViewModelAttribute>() != null;
        }

        private void CallOnActivatedInViewModel(Page page)
        {
            if (page.BindingContext is IActivationAwareViewModel viewModel)
            {
                viewModel.OnActivated();
            }
        }

        private void CallInitializeParametersInViewModel<TParam>(Page page, TParam parameters)
        {
            // If the view model does not implement the interface for this TParam, the parameters
            // are silently dropped.
            if (page.BindingContext is IParametizableViewModel<TParam> viewModel)
            {
                viewModel.Initialize(parameters);
            }
        }
    }

    /// <summary>
    /// Marker that makes ViewFactory keep and reuse a single page for the decorated view model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CacheViewModelAttribute : Attribute
    {
        public CacheViewModelAttribute()
        {
        }
    }
}
