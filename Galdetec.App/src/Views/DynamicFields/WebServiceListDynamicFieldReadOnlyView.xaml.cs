/*
 * Code-behind for a read-only view whose layout comes from compiled XAML, loaded when the
 * constructor calls InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebServiceListDynamicFieldReadOnlyView
    {
        public WebServiceListDynamicFieldReadOnlyView()
        {
            InitializeComponent();
        }
    }
}
