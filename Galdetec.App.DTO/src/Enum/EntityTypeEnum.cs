namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// None is 0, the default for an unset value.
    /// </summary>
    public enum EntityTypeEnum
    {
        None = 0,
        Expense = 1,
        Mileage = 2,
    }
}
