/*
 * Code-behind for the mileage expense screen, which gets a MileageExpenseViewModel as its binding
 * context. Each time the page appears it hooks the view model's focus event to FocusAmmount. On
 * the first appearance it also builds the duplicate, attachments and delete toolbar buttons from
 * the view model's flags, and those buttons run the view model's commands.
 */
using Galdetec.App.ViewModels;
using System.Linq;
using Xamarin.Forms;
using static Galdetec.App.ViewModels.MileageExpenseViewModel;
using Galdetec.App.Helpers;

namespace Galdetec.App.Pages
{
    public partial class MileageExpensePage : GaldetecBaseContentPage
    {
        public MileageExpensePage()
        {
            InitializeComponent();
            // Pages pushed on top of this one show a back button with no text label.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = (MileageExpenseViewModel)BindingContext;
            // Unsubscribing before subscribing keeps exactly one handler even though OnAppearing
            // runs on every return to the page.
            vm.FocusAmmountEvent -= FocusAmmount;
            vm.FocusAmmountEvent += FocusAmmount;
            // Toolbar items are built only when none exist, so they are added once and left
            // unchanged if the flags change later.
            if (BindingContext is MileageExpenseViewModel mileageExpense && !ToolbarItems.Any())
            {
                if (!mileageExpense.IsNewExpense)
                {
                    ToolbarItems.Add(new ToolbarItem
                    {
                        Text = LiteralsHelper.GetLiteral("MileageExpensePage_DuplicateExpense"),
                        Command = mileageExpense.DuplicateExpenseCommand,
                        Parent = Parent,
                    });
                }

                if (mileageExpense.CanMultiCapture)
                {
                    ToolbarItems.Add(new ToolbarItem
                    {
                        Text = LiteralsHelper.GetLiteral("AttachmentsPage_Title"),
                        Icon = "attach.png",
                        Order = ToolbarItemOrder.Primary,
                        Command = mileageExpense.AttachmentsCommand,
                        Parent = Parent,
                        StyleId = "btnAttach"
                    });
                }

                if (mileageExpense.CanDelete)
                {
                    ToolbarItems.Add(new ToolbarItem
                    {
                        Text = LiteralsHelper.GetLiteral("SavedReportsPage_Delete"),
                        Icon = "trash.png",
                        Order = ToolbarItemOrder.Primary,
                        Command = mileageExpense.DeleteExpenseCommand,
                        Parent = Parent,
                        StyleId = "btnTrash"
                    });
                }
            };
        }

        private void FocusAmmount()
        {
            // Clears the selected route, then unlocks the amount entry and focuses it so the
            // amount can be typed by hand.
            RoutePicker.SelectedItem = null;
            AmmountEntry.IsReadOnly = false;
            AmmountEntry.IsEnabled = true;
            AmmountEntry.Focus();
        }
    }
}
