/*
 * Declares payment type lookups for the current user or a given user. When omitted, includeDeleted
 * defaults to false and userId defaults to 0.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IPaymentTypeManager
    {
        IEnumerable<PaymentType> GetCurrentUserAllPaymentTypes();

        IEnumerable<PaymentType> GetPaymentTypesWithoutRealTimeReconcilableTypesByUserId(int userId, bool includeDeleted = false);

        PaymentType GetPaymentTypeById(int paymentTypeId, int userId = 0, bool includeDeleted = false);

        IEnumerable<PaymentType> GetAllPaymentTypesByUserId(int userId);
    }
}
