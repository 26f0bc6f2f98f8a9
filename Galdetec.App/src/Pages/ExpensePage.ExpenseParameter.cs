/*
 * Builds the expense page from an ExpenseParameter handed to the base page, loads its compiled
 * XAML, then passes a new BeginCheckCreationFirebaseEvent to
 * FirebaseExtensions.FirebaseEventHandler.
 */
using Galdetec.App.Components;
using Galdetec.App.Core;
using Galdetec.App.Core.Application;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Messages;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Navigation.Abstractions.Stacks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdetec.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpensePage : GaldetecBaseContentPage
    {

        public ExpensePage(ExpenseParameter expenseParameter) : base(expenseParameter)
        {
            InitializeComponent();

            // Runs once per constructed ExpensePage, after InitializeComponent, so it is tied to
            // each new instance rather than to the page appearing.
            FirebaseExtensions.FirebaseEventHandler(new BeginCheckCreationFirebaseEvent());
        }
    }
}
