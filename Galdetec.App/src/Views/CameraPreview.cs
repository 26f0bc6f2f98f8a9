/*
 * A Xamarin.Forms view that carries two two-way bindable properties for a camera preview. One
 * selects which camera to use and defaults to the rear one. The other is a command that receives
 * the bytes of a taken picture, and ProcessPicture passes the bytes straight to it.
 */
namespace Galdetec.App.Views
{
    public class CameraPreview : Xamarin.Forms.View
    {
        public static readonly Xamarin.Forms.BindableProperty CameraProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Camera),
            returnType: typeof(CameraOptions),
            declaringType: typeof(CameraPreview),
            defaultValue: CameraOptions.Rear,
            defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);

        public CameraOptions Camera
        {
            get => (CameraOptions)GetValue(CameraProperty);
            set
            {
                // Assigning the camera that is already set skips both SetValue and the extra
                // PropertyChanged.
                if (Camera == value)
                {
                    return;
                }

                SetValue(CameraProperty, value);
                this.OnPropertyChanged(nameof(Camera));
            }
        }

        public void ProcessPicture(byte[] pictureBytes)
        {
            // OnTakePicture must be bound before this is called, because with the default null
            // command this line throws NullReferenceException.
            OnTakePicture.Execute(pictureBytes);
        }

        /// <summary>
        /// The property name comes from the getter expression, so this registers a property named
        /// OnTakePicture.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty OnTakePictureProperty = Xamarin.Forms.BindableProperty.Create<CameraPreview, System.Windows.Input.ICommand>(
            getter: x => x.OnTakePicture,
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay);

        public System.Windows.Input.ICommand OnTakePicture
        {
            get => (System.Windows.Input.ICommand)GetValue(OnTakePictureProperty);
            set
            {
                // object.Equals treats two nulls as equal, so assigning null again does nothing.
                if (object.Equals(OnTakePicture, value))
                {
                    return;
                }

                SetValue(OnTakePictureProperty, value);
                this.OnPropertyChanged(nameof(OnTakePicture));
            }
        }
    }
}
