/*
 * Code-behind for a Xamarin.Forms content view whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SavedReportTemplate : ContentView {
	    public SavedReportTemplate () {
		    // Builds the XAML-declared child elements; without this call the view renders empty.
		    InitializeComponent ();
	    }
    }
}
