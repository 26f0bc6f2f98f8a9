/*
 * Code-behind for a list cell whose layout comes from its XAML.
 */
using Xamarin.Forms;

namespace Galdetec.App.Views
{
	public partial class SelectableExpenseTemplate : ViewCell
    {
		public SelectableExpenseTemplate ()
		{
			InitializeComponent ();
		}
	}
}
