/*
 * Wraps a summarized expense with a Checked flag, so that a list can let the user select that
 * expense.
 */
using Galdetec.App.DTO;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class SelectableExpense : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool Checked { get; set; }
        public MenuItemSummarizedExpense Expense { get; set; }
    }
}
