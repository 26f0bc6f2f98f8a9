/*
 * Builds modal content in which six controls declared in the XAML, from the top title down to the
 * action button, each take the settings of the matching ModalItemProperty argument.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.Modals.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryAndEditorModalTemplate : StackLayout
    {
        public EntryAndEditorModalTemplate(ModalItemProperty topTitle, ModalItemProperty title, ModalItemProperty entry, ModalItemProperty body, ModalItemProperty editor, ModalItemProperty button)
        {
            // InitializeComponent creates the named controls from the XAML, so it has to run
            // first, because before it those fields are not yet set.
            InitializeComponent();
            HelperModal.SetModalItemProperty(topTitleLabel, topTitle);
            HelperModal.SetModalItemProperty(titleLabel, title);
            HelperModal.SetModalItemProperty(titleEntry, entry);
            HelperModal.SetModalItemProperty(bodyLabel, body);
            HelperModal.SetModalItemProperty(bodyEditor, editor);
            HelperModal.SetModalItemProperty(actionButton, button);
        }
    }
}
