/*
 * Carries an expense image source and a provider string to the page that displays the image.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    [ExcludeFromCodeCoverage]
    public class ExpenseImageParameters
    {
        public string Provider { get; set; }
        public ImageSource ExpenseImage { get; set; }
    }
}
