using System;
namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Starts at 1; an unset value of 0 matches neither delegation type.
    /// </summary>
    public enum DelegationTypeEnum
    {
        /// <summary>
        ///  The delegated user will manage all your reports and expenses
        /// </summary>
		Normal = 1,
        /// <summary>
        /// The delegated user will manage all your reports and expenses based on a specific workflow
        /// </summary>
		Approver = 2
    }
}
