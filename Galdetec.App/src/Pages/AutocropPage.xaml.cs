/*
 * Runs a camera capture flow in which each shot is previewed and then accepted or discarded. The
 * CameraView's LoadPicture event calls LoadImage, which shows the shot in AnimationImage and swaps
 * the camera controls for the accept and cancel buttons. Accepting slides the preview into a
 * thumbnail rectangle, updates the counter and restores the controls. Cancelling hides the preview
 * and restores the controls. The fields carry state across shots: the accepted count, the
 * thumbnail target rectangle and the previous accepted image.
 */
using System;
using Galdetec.App.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutocropPage : GaldetecBaseContentPage
    {
        #region -- Constructors --

        /// <summary>
        /// Number of accepted pictures; it is shown in NumberOfPictureLabel and gates GridImage's
        /// visibility on cancel.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Becomes true after the first acceptance has captured initialImageBounds.
        /// </summary>
        private bool first = false;
        /// <summary>
        /// Height and width forced onto the thumbnail target rectangle.
        /// </summary>
        private double heightRequest = 100;
        private double widthRequest = 100;
        /// <summary>
        /// Set on the first acceptance from StoppedImage's bounds at that moment; until then it is
        /// the default empty rectangle.
        /// </summary>
        private Rectangle initialImageBounds;
        /// <summary>
        /// Keeps the previous accepted source so StoppedImage can still show it while a newer shot
        /// animates over it.
        /// </summary>
        private Image lastImage = new Image();
        public AutocropPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // Each picture the camera delivers goes to LoadImage.
            CameraView.LoadPicture += LoadImage;
        }

        #endregion

        #region -- EventHandlers --


        private void Flash_OnTapped(object sender, System.EventArgs e)
        {
            // The flag is flipped before ChangeFlash is raised, so that event's handlers see the
            // new value.
            CameraView.Flash = !CameraView.Flash;

            CameraView.ChangeFlash.Invoke(CameraView, null);
        }

        private void Close_OnTapped(object sender, System.EventArgs e)
        {
            if (CameraView.Flash)
            {
                CameraView.ChangeFlash.Invoke(CameraView, null);
            }
        }

        private void Crop_OnTapped(object sender, System.EventArgs e)
        {
            CameraView.Crop = !CameraView.Crop;

            CameraView.ChangeCrop.Invoke(CameraView, null);
        }

        private void TakePicture_OnTapped(object sender, System.EventArgs e)
        {
            // NewPicture is raised only when something has subscribed to it.
            if (CameraView != null && CameraView.NewPicture != null)
            {
                CameraView.NewPicture.Invoke(null, null);
            }
        }

        private void AcceptPicture()
        {
            CameraView.SendImage.Invoke(CameraView, null);

            var cameraimg = CameraView.Image;


            // On the first accept StoppedImage shows the new shot itself. Later it shows the prior
            // shot, for example picture 1 while picture 2 slides in.
            if (!first)
            {
                StoppedImage.Source = cameraimg.Source;
                initialImageBounds = StoppedImage.Bounds;
                initialImageBounds.Height = heightRequest;
                initialImageBounds.Width = widthRequest;
                first = true;
            }
            else
            {
                StoppedImage.Source = lastImage.Source;
            }

            AnimationImage.Source = cameraimg.Source;
            StoppedImage.IsVisible = true;

            // LayoutTo is not awaited, so the controls below are restored while the 250 ms
            // animation runs.
            AnimationImage.LayoutTo(initialImageBounds, 250);
            lastImage.Source = cameraimg.Source;

            count += 1;
            NumberOfPictureLabel.Text = count.ToString();


            AcceptImageButton.IsVisible = false;
            CancelImageButton.IsVisible = false;
            CameraView.IsVisible = true;
            GridImage.IsVisible = true;
            TakePhotoButton.IsVisible = true;
            FlashButton.IsVisible = true;
            CloseButton.IsVisible = true;
            CropButton.IsVisible = true;
        }


        private void CancelPicture()
        {
            // Snaps the preview back to the thumbnail rectangle in 1 ms before hiding it. With no
            // accepts yet, that rectangle is empty.
            AnimationImage.LayoutTo(initialImageBounds, 1);
            AnimationImage.IsVisible = false;
            AcceptImageButton.IsVisible = false;
            CancelImageButton.IsVisible = false;
            CameraView.IsVisible = true;

            // Thumbnails appear only once at least one picture has been accepted.
            if (count > 0)
            {
                GridImage.IsVisible = true;
            }

            TakePhotoButton.IsVisible = true;
            FlashButton.IsVisible = true;
            CloseButton.IsVisible = true;
            StoppedImage.IsVisible = true;
            CropButton.IsVisible = true;
        }

        public void LoadImage(object sender, EventArgs e)
        {
            var cameraimg =  CameraView.Image;

            AnimationImage.Source = cameraimg.Source;
            AnimationImage.IsVisible = true;
            CancelImageButton.IsVisible = true;
            AcceptImageButton.IsVisible = true;
            CameraView.IsVisible = false;
            GridImage.IsVisible = false;
            TakePhotoButton.IsVisible = false;
            FlashButton.IsVisible = false;
            CloseButton.IsVisible = false;
            StoppedImage.IsVisible = false;
            CropButton.IsVisible = false;
        }

        #endregion

        private void AcceptImageButton_OnClicked(object sender, EventArgs e)
        {
            AcceptPicture();
        }

        private void CancelImageButton_OnClicked(object sender, EventArgs e)
        {
            CancelPicture();
        }
    }
}
