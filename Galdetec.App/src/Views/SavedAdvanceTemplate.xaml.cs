/*
 * Reusable Xamarin.Forms content view whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavedAdvanceTemplate : ContentView
    {
		public SavedAdvanceTemplate()
		{
			// Builds the XAML-defined children; they don't exist before this call.
			InitializeComponent();
		}
	}
}
