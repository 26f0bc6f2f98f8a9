/*
 * List cell for an archived notification, built wholly from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationArchivedTemplate : ViewCell
    {
        public NotificationArchivedTemplate()
        {
            InitializeComponent();
        }
    }
}
