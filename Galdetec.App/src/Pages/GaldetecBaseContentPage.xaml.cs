/*
 * Holds a page's main view and hands it to the XAML-defined layout element, raising a property
 * change notice whenever the view is replaced.
 */
using Galdetec.App.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaldetecBaseContentPage : BaseContentPage
    {
        private View _content;

        public View PageContent
        {
            get => _content;
            set
            {
                // An equal value returns early, so no change notice is raised.
                if (Equals(_content, value))
                {
                    return;
                }

                _content = value;
                OnPropertyChanged();
                layout.Content = value;
            }
        }

        public GaldetecBaseContentPage()
        {
            // This creates layout, which PageContent writes into.
            InitializeComponent();
        }
    }
}
