using System;
namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Enum for per diem rules
    /// </summary>
    public enum PerDiemRuleEnum
    {
        /// <summary>
        /// First day per diem rule
        /// </summary>
        FirstDay = 1,
        /// <summary>
        /// Last day per diem rule
        /// </summary>
        LastDay = 2,
    }
}
