namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Starts at 1, so a default 0 matches no member.
    /// </summary>
    public enum ConciliationTypeEnum
    {
        Conventional = 1,
        RealTime = 2
    }
}
