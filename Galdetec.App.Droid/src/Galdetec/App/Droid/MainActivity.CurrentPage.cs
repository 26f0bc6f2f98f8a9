using Autofac;
using Galdetec.App.Core;
using Galdetec.App.Core.Views;

namespace Galdetec.App.Droid
{
	public partial class MainActivity
	{
		// The page on top of the app's navigation, or null when it is not a BaseContentPage.
		private BaseContentPage GetCurrentPage()
		{
			var app = (GaldetecApplication)Xamarin.Forms.Application.Current;
			return app.Container.Resolve<IViewNavigation>().GetCurrentPage() as BaseContentPage;
		}
	}
}
