/*
 * Code-behind for a XAML view based on DynamicFieldView; its constructor only loads the markup's
 * controls.
 */
namespace Galdetec.App.Views.DynamicFields
{
	public partial class WebServiceListDynamicFieldView : DynamicFieldView
	{
		public WebServiceListDynamicFieldView()
		{
			InitializeComponent();
		}
	}
}
