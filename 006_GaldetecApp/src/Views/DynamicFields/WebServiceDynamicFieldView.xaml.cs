using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views.DynamicFields
{
    [XamlFilePath("Views\\DynamicFields\\WebServiceDynamicFieldView.xaml")]
    public partial class WebServiceDynamicFieldView : DynamicFieldView
    {
        /// <summary>
        /// Layout and bindings come from the XAML; this class adds no logic beyond loading it.
        /// </summary>
        public WebServiceDynamicFieldView()
        {
            // Must run before any named element such as NestedIcon is accessed.
            InitializeComponent();
        }
    }
}
