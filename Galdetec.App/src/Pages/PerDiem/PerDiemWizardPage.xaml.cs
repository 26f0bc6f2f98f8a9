/*
 * The per diem wizard page adds a trash button bound to the view model's delete command when it
 * appears with a view model that allows deletion.
 */
using System.Linq;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels.PerDiem;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages.PerDiem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerDiemWizardPage : GaldetecBaseContentPage
    {
        public PerDiemWizardPage()
        {
            InitializeComponent();
            // The empty title makes the back button that leads back to this page show no text.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Added once; OnAppearing runs again after every pop back to this page.
            if (BindingContext is PerDiemWizardViewModel viewModel && viewModel.CanDelete && !ToolbarItems.Any())
            {
                // CanDelete is read only while the toolbar is empty. If it turns false later, the
                // button stays, and if it turns true after the first appearance, the button is
                // added at the next one.
                ToolbarItems.Add(new ToolbarItem
                {
                    Text = LiteralsHelper.GetLiteral("SavedReportsPage_Delete"),
                    Icon = "trash.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = viewModel.DeletePerDiemCommand,
                    Parent = Parent,
                    StyleId = "btnTrash"
                });
            }
        }
    }
}
