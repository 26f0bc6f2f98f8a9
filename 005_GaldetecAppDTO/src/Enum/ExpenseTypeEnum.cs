namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Number 4 is unused; keep existing values when adding types.
    /// </summary>
    public enum ExpenseTypeEnum
    {
        Standard = 1,
        PDF = 2,
        Txt = 3,
        Mileage = 5,
        Perdiem = 6,
        Cabify = 7,
        TravelPerk = 8,
        GrupoAuro = 9
    }
}
