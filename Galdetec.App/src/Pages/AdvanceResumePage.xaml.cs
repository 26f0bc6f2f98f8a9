/*
 * Shows a list whose rows never stay selected. When shown with an AdvanceResumeViewModel that asks
 * for it, the page adds one toolbar info item that runs the view model's modal-info command.
 */
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvanceResumePage : GaldetecBaseContentPage
    {
        public AdvanceResumePage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");


            // Clearing SelectedItem after each tap stops rows staying highlighted and lets the
            // same row be tapped again.
            AdvanceResumeListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as AdvanceResumeViewModel;

            //Setting additional information item on toolbar
            if (viewModel != null &&
                !ToolbarItems.Any() &&
                viewModel.ShowToolBarInfoItem)
            {
                // OnAppearing runs each time the page is shown, so the empty-toolbar check above
                // stops a second info item being added.
                ToolbarItems.Add(new ToolbarItem
                {
                    Text = LiteralsHelper.GetLiteral("Common_AdditionalInfo"),
                    Icon = "info.png",
                    Order = ToolbarItemOrder.Primary,
                    Command = viewModel.ShowModalInfoCommand,
                    Parent = Parent
                });
            }
        }
    }
}
