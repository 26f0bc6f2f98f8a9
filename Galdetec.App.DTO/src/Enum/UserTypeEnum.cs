using System;
namespace Galdetec.App.DTO.Enum
{
	/// <summary>
	/// User type enum.
	/// </summary>
	public enum UserTypeEnum
	{
        /// <summary>
        /// Starts at 1, so an unset UserType of 0 matches neither member.
        /// </summary>
        Free = 1,
        Customer = 2
	}
}
