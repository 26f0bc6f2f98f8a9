using System;
using System.Threading.Tasks;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Enum;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels {
    /// <summary>
    /// Galdetec base класс для view model классов.
    /// </summary>
    public class GaldetecBaseViewModel : BaseViewModel {
        protected readonly IProfileManager _profileManager;

        protected IProfileManager ProfileManager => _profileManager;

        /// <summary>
        /// В зависимости от типа модального окна показывает различную информацию.
        /// </summary>
        private string modalLiveInfo;

        /// <summary>
        /// Получает или задает ModalLiveInfo в зависимости от типа модального окна.
        /// </summary>
        /// <value>The modal live information.</value>
        public string ModalLiveInfo {
            get {
                return modalLiveInfo;
            }

            set {
                // Ordinal comparison skips change notification when the text is unchanged; null
                // equals null, so clearing twice raises nothing.
                if (string.Equals(modalLiveInfo, value, StringComparison.Ordinal)) {
                    return;
                }

                modalLiveInfo = value;
                OnPropertyChanged();
            }
        }

        #region -- Public constructor --

        /// <summary>
        /// Вызывается при создании экземпляра класса GaldetecBaseViewModel.
        /// </summary>
        /// <param name="profileManager">Profile manager.</param>
        public GaldetecBaseViewModel(IProfileManager profileManager) {
            _profileManager = profileManager;
        }

        #endregion

        #region -- Overrides --

        /// <summary>
        /// Вызывается, когда страница отображается.
        /// </summary>
        public override void OnAppearing() {
            base.OnAppearing();
            // Unsubscribing first keeps repeated OnAppearing calls from stacking handlers, so each
            // "OpenModal" message is handled once.
            MessagingCenter.Unsubscribe<OpenModalModel>(this, "OpenModal");
            MessagingCenter.Subscribe<OpenModalModel>(this, "OpenModal", OpenModalFromBackground);

            // "ForceLogout" has no matching unsubscribe here, but OnDisappearing removes it, so
            // only the visible screen reacts to a forced sign-out.
            MessagingCenter.Subscribe<object>(this, "ForceLogout", async msg =>
            {
                await LogoutIdentity();
            });
        }

        /// <summary>
        /// Message is set before ModalType so the modal already has its text when the type change
        /// shows it.
        /// </summary>
        private void OpenModalFromBackground(OpenModalModel modal) {
            ModalLiveInfo = modal.Message;
            ModalType = modal.Type;
        }

        /// <summary>
        /// Invokes when modal is closed.
        /// </summary>
        protected override void CloseModal() {
            // Text is cleared before the base close so a later modal never shows stale text.
            ModalLiveInfo = null;
            base.CloseModal();
        }


        private async Task LogoutIdentity() {
            // With no active profile the message is ignored, so duplicate sign-out messages do
            // nothing after the first.
            if (_profileManager.GetActiveProfile() != null) {
                _profileManager.CleanLogedUser();
                // Navigation is marshalled to the main thread because the message can arrive from
                // background work.
                Device.BeginInvokeOnMainThread(() => {
                    Navigation.PushRootAsync();
                });
            }
        }

        /// <summary>
        /// Вызывается, когда текущая страница больше не отображается.
        /// </summary>
        public override void OnDisappearing() {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<object>(this, "ForceLogout");
        }

        /// <summary>
        /// Вызывается при нажатии аппаратной кнопки "Назад".
        /// </summary>
        /// <returns><c>true</c>, если нажатие обработано, <c>false</c> в противном случае.</returns>
        public override bool OnBackButtonPressed() {
            // A full-screen modal consumes the first back press; only the next one reaches base
            // handling.
            if (ModalType is FullScreenModalTypeEnum) {
                ModalType = FloatingModalTypeEnum.None;
                return true;
            }
            return base.OnBackButtonPressed();
        }

        #endregion
    }
}
