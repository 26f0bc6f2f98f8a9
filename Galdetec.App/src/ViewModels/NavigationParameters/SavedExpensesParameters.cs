using Galdetec.App.Enum;
using PropertyChanged;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galdetec.App.ViewModels.NavigationParameters
{
    /// <summary>
    /// Parameters that are passed in order to open the saved expenses list.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SavedExpensesParameters
    {
        /// <summary>
        /// Type of the floating modal to show
        /// </summary>
        public System.Enum ModalType { get; set; } = FloatingModalTypeEnum.None;

        /// <summary>
        /// Indicates if the navigation comes from the loading page. 
        /// </summary>
        public bool ComesFromLoadingPage { get; set; }
    }
}
