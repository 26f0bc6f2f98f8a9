/*
 * Declares a camera control as bindable settings plus callback slots, with no drawing or capture
 * logic of its own. Flash starts off and Crop starts on, and both bind two-way. Image binds
 * OneWayToSource, so its values flow from the control out to the bound source.
 */
using System;
using Xamarin.Forms;

namespace Galdetec.App.Components
{
    public class CameraView : View
    {
        public static BindableProperty FlashProperty = BindableProperty.Create<CameraView, bool>(o => o.Flash, false, BindingMode.TwoWay, null, null, null, null, null);
        public static BindableProperty ImageProperty = BindableProperty.Create<CameraView, Image>(o => o.Image, null, BindingMode.OneWayToSource, null, null, null, null, null);
        public static BindableProperty CropProperty = BindableProperty.Create<CameraView, bool>(o => o.Crop, true, BindingMode.TwoWay, null, null, null, null, null);

        /// <summary>
        /// These are public delegate fields rather than events, so any holder can invoke or replace
        /// them. Nothing in this class raises them.
        /// </summary>
        public EventHandler ChangeFlash;
        public EventHandler NewPicture;
        public EventHandler LoadPicture;
        public EventHandler ChangeCrop;
        public EventHandler SendImage;

        public CameraView() { }
        public bool Flash
        {
            get { return (bool)GetValue(FlashProperty); }
            set
            {
                if (Flash == value) return;
                SetValue(FlashProperty, value);
                OnPropertyChanged();
            }
        }

        public Image Image
        {
            get { return (Image)GetValue(ImageProperty); }
            set
            {
                // The static Equals accepts null on either side, so setting null when Image is
                // already null returns early.
                if (Equals(Image, value)) return;
                SetValue(ImageProperty, value);
                OnPropertyChanged();
            }
        }

        public bool Crop
        {
            get { return (bool)GetValue(CropProperty); }
            set
            {
                if (Crop == value) return;
                SetValue(CropProperty, value);
                OnPropertyChanged();
            }
        }


    }
}
