/*
 * Builds a full-screen modal layout from XAML and applies one caller-supplied property set to each
 * of its four named controls: image, title, body and action button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Galdetec.App.Views.Modals.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullScreenModalTemplate : StackLayout
    {
        public FullScreenModalTemplate(ModalItemProperty image, ModalItemProperty title, ModalItemProperty body, ModalItemProperty button)
        {
            // Must run first, because it creates the named controls that the calls below
            // configure.
            InitializeComponent();
            HelperModal.SetModalItemProperty(imageModal, image);
            HelperModal.SetModalItemProperty(titleLabel, title);
            HelperModal.SetModalItemProperty(bodyLabel, body);
            HelperModal.SetModalItemProperty(actionButton, button);
        }
    }
}
