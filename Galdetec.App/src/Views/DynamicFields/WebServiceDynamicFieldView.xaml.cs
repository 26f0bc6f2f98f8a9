/*
 * Code-behind whose constructor builds this dynamic field view from its XAML.
 */
namespace Galdetec.App.Views.DynamicFields
{
    public partial class WebServiceDynamicFieldView : DynamicFieldView
    {
        public WebServiceDynamicFieldView()
        {
            InitializeComponent();
        }
    }
}
