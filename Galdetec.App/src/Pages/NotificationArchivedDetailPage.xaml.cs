/*
 * Code-behind for a Xamarin.Forms page: the constructor loads the compiled XAML, then sets the
 * back-button title.
 */
using Autofac;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Galdetec.App.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationArchivedDetailPage : GaldetecBaseContentPage
	{
		public NotificationArchivedDetailPage ()
		{
			InitializeComponent();
            // This title appears on the back button of pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
		}	
    }
}
