using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Views
{
    /// <summary>
    /// Category, payment method, project, report, notes and custom fields shared by the expense
    /// and mileage pages; bound to the page's expense view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseFieldsView : ContentView
    {
        public ExpenseFieldsView()
        {
            InitializeComponent();
        }
    }
}
