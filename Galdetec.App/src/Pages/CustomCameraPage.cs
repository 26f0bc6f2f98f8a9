namespace Galdetec.App.Pages
{
    using System.Runtime.CompilerServices;
    using Autofac;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    using Galdetec.App.Core;

    /// <summary>Defines the custom camera page.</summary>
    /// <seealso cref="Galdetec.App.Core.BaseContentPage" />
    public partial class CustomCameraPage : BaseContentPage
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="CustomCameraPage"/> class.</summary>
        public CustomCameraPage()
        {
            // Loads the XAML tree, including the CameraPreview and the accept/retake grid, so it
            // must run before anything touches those elements.
            this.InitializeComponent();
            // Empty back title hides the previous page's name beside the back arrow.
            NavigationPage.SetBackButtonTitle(this, "");
        }
        #endregion Constructor
    }
}
