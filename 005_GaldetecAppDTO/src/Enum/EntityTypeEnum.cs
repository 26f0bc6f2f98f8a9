namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Unknown is 0, the default for an unset value.
    /// </summary>
    public enum EntityTypeEnum
    {
        Unknown = 0,
        Expense = 1,
        Mileage = 2,
    }
}
