namespace Galdetec.App.DTO.Enum
{
    /// <summary>
    /// Starts at 1, so 0 is not a valid source.
    /// </summary>
    public enum ExpenseSourceEnum
    {
        GestionError = 1,
        Gestion = 2,
        CardTransaction = 3,
        Payment = 4,
        // The bank movements (Expense.IsBankMovement): a card transaction and a payment.
        BankMovement = CardTransaction,
        CaptureBankMovement = Payment,
    }
}
