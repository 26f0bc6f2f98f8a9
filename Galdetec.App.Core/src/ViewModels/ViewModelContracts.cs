using System.Threading.Tasks;

namespace Galdetec.App.Core.ViewModels
{
    /// <summary>
    /// The page-side hooks BaseContentPage calls on its view model.
    /// </summary>
    public interface IViewModelNavigation
    {
        bool IsBusy { get; set; }

        void OnViewAppearing();

        void OnViewDisappearing();

        bool OnBackButtonPressed();
    }

    /// <summary>
    /// Called by ViewFactory once the view model is bound to its new page.
    /// </summary>
    public interface IActivationAwareViewModel
    {
        void OnActivated();
    }

    /// <summary>
    /// A view model that takes navigation parameters; ViewFactory calls Initialize before
    /// OnActivated.
    /// </summary>
    public interface IParametizableViewModel<TParam>
    {
        void Initialize(TParam parameters);
    }

    /// <summary>
    /// Shows an alert with an accept and an optional cancel button.
    /// </summary>
    public interface IAlertNotifier
    {
        Task<bool> ShowNotification(string title, string description, string accept, string cancel);
    }

    public interface IViewModelAlertNotifier
    {
        void SetAlertNotifier(IAlertNotifier notifier);
    }

    public interface ISubscriptorViewModel
    {
        void SubscribeAll();

        void UnsubscribeAll();
    }

    public interface ISubscriptor
    {
        void Subscribe();

        void Unsubscribe();
    }
}
