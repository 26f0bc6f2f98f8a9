/*
 * Defines a page whose layout comes from XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestModalsPage : GaldetecBaseContentPage
    {
        public TestModalsPage()
        {
            // Builds the controls declared in the XAML; without this call they are never created.
            InitializeComponent();
        }
    }
}
