/*
 * Holds a XAML-defined animation that plays only when a caller invokes OnAppearing, which queues
 * Play on the main thread.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefreshingExpensesView : StackLayout
    {
        public RefreshingExpensesView()
        {
            InitializeComponent();
        }

        public void OnAppearing()
        {
            Device.BeginInvokeOnMainThread(() => { this.animationView.Play(); });
        }
    }
}
