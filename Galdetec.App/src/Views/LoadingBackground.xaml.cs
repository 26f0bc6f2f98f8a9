/*
 * Code-behind for a reusable ContentView whose entire layout is declared in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    public partial class LoadingBackground : ContentView
    {
        public LoadingBackground()
        {
            InitializeComponent();
        }
    }
}
