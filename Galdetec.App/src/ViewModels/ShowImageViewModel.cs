/*
 * Holds a provider text and an image for a page that displays an expense image. Both values are
 * copied from the navigation parameters in Initialize. Each setter raises a change only when the
 * value differs.
 */
using System;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public class ShowImageViewModel : GaldetecBaseViewModel, IParametizableViewModel<ExpenseImageParameters>
    {
        private string _provider;
        public string Provider
        {
            get => _provider;
            set
            {
                // Ordinal comparison is case-sensitive, so "A" and "a" count as different and
                // notify.
                if (string.Equals(_provider, value, StringComparison.Ordinal))
                    return;
                _provider = value;
                OnPropertyChanged();
            }
        }

        private ImageSource _expenseImage;
        public ImageSource ExpenseImage
        {
            get => _expenseImage;
            set
            {
                if (Equals(_expenseImage, value))
                    return;
                _expenseImage = value;
                OnPropertyChanged();
            }
        }

        public ShowImageViewModel(IProfileManager profileManager) : base(profileManager) { }

        /// <summary>
        /// Reads both members directly, so parameters must not be null.
        /// </summary>
        public void Initialize(ExpenseImageParameters parameters)
        {
            Provider = parameters.Provider;
            ExpenseImage = parameters.ExpenseImage;
        }
    }
}
