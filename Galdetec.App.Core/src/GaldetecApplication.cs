/*
 * Abstract application base that forwards the platform's OnStart, OnSleep and OnResume to abstract
 * hooks, each after the base call. Subclasses supply the startup and first-activity pages and the
 * container setup step. The class also holds the Autofac container and a bootstrap flag, both
 * raising PropertyChanged only when their value actually changes.
 */
using System;
using Autofac;
using Galdetec.App.Core.Views;
using Xamarin.Forms;

namespace Galdetec.App.Core
{
    public abstract class GaldetecApplication : Application, IStartupPageProvider
    {
        public abstract Page GetStartupPage(IViewFactory viewFactory, bool comesFromLoadingPage);

        public abstract Page GetFirstActivityPage(IViewFactory viewFactory);

        public abstract void OnAppStartup(IContainer container);

        protected override void OnStart()
        {
            base.OnStart();

            OnStarted();
        }

        protected override void OnSleep()
        {
            base.OnSleep();

            OnSlept();
        }

        protected override void OnResume()
        {
            base.OnResume();

            OnResumed();
        }

        /// <summary>
        /// Runs the start hook without going through OnStart, so OnStarted implementations can be
        /// called more than once if the platform also starts the app.
        /// </summary>
        internal void ForceOnStarted()
        {
            OnStarted();
        }

        protected abstract void OnStarted();

        protected abstract void OnSlept();

        protected abstract void OnResumed();

        private bool _BoostrapExecuted;
        public bool BoostrapExecuted
        {
            get => _BoostrapExecuted;
            set
            {
                // Equal assignments return early and raise no change notification.
                if (_BoostrapExecuted == value)
                {
                    return;
                }
                _BoostrapExecuted = value;
                OnPropertyChanged(nameof(BoostrapExecuted));
            }
        }

        private IContainer _Container;
        public IContainer Container
        {
            get => _Container;
            set
            {
                // Uses object.Equals, so assigning the same container instance is ignored.
                if (object.Equals(_Container, value))
                {
                    return;
                }
                _Container = value;
                OnPropertyChanged(nameof(Container));
            }
        }
    }
}
