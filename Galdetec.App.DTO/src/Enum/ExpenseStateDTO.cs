namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// ExpenseStateEnum values as ints, for the stored expense's int State.
    /// </summary>
    public static class ExpenseStateDTO
    {
        public const int Draft = (int)ExpenseStateEnum.Draft;
        public const int Uploading = (int)ExpenseStateEnum.Uploading;
        public const int ConciliatedButToReview = (int)ExpenseStateEnum.ConciliatedButToReview;
        public const int UndoConciliatedButToReview = (int)ExpenseStateEnum.UndoConciliatedButToReview;
        public const int Live = (int)ExpenseStateEnum.Live;
    }
}
