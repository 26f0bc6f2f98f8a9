/*
 * Maps each view model type to the page type shown for it. The dictionary is static, so every
 * instance shares one map.
 */
using System;
using System.Collections.Generic;
using Galdetec.App.Core.ViewModels;

namespace Galdetec.App.Core.Views
{
    public class RegisteredViews : IRegisteredViews
    {
        public static readonly Dictionary<Type, Type> TypeDictionary = new Dictionary<Type, Type>();

        public RegisteredViews() { }

        public void Add<TViewModel, TView>()
            where TViewModel : BaseViewModel
            where TView : BaseContentPage
        {
            // Indexer assignment lets a later registration replace an earlier one for the same
            // view model.
            TypeDictionary[typeof(TViewModel)] = typeof(TView);
        }

        public bool ContainsKey<TViewModel>() where TViewModel : BaseViewModel
        {
            return TypeDictionary.ContainsKey(typeof(TViewModel));
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered view model; callers check ContainsKey
        /// first.
        /// </summary>
        public Type Get<TViewModel>() where TViewModel : BaseViewModel
        {
            return TypeDictionary[typeof(TViewModel)];
        }
    }
}
