namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// ExpenseTypeEnum values as ints, for the stored expense's ExpenseTypeId.
    /// </summary>
    public static class ExpenseTypeDTO
    {
        public const int PerDiem = (int)ExpenseTypeEnum.PerDiem;
    }
}
