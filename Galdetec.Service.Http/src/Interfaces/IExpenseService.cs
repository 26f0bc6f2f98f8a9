/*
 * Contract for regular, mileage and per-diem expenses, images and bank movements. Reads are
 * generic over T, writes wrap T in ApiResult, and deletes report only a bool. Posts and puts take
 * DTO types, while deletes take one external id or collections of data-layer entities.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IExpenseService
    {
        Task<T> GetNewImageUrl<T>(string externalId);
        Task<T> GetAttachedImage<T>(string imageId);
        Task<IEnumerable<T>> GetExpense<T>(DateTime timestamp, bool isFirstSync, string code);
        Task<IEnumerable<T>> GetMileageExpense<T>(DateTime timestamp, bool isFirstSync, string code);
        Task<T> GetBankMovementByExternalId<T>(string externalId, string code);
        Task<T> GetExpenseByExternalId<T>(string externalId);
        Task<ApiResult<T>> PostExpense<T>(Expense expense);
        Task<ApiResult<T>> PostMileageExpense<T>(Mileage mileage);
        Task<ApiResult<T>> PostPerDiemExpense<T>(Expense perDiem);
        /// <summary>
        /// Unlike the mileage and per-diem puts, this one takes a guid string besides the expense.
        /// </summary>
        Task<ApiResult<T>> PutExpense<T>(Expense expense, string guid);
        Task<ApiResult<T>> PutMileageExpense<T>(Mileage mileage);
        Task<ApiResult<T>> PutPerDiemExpense<T>(Expense perDiem);
        Task<bool> DeleteExpense(string externalId);
        /// <summary>
        /// Names are fully qualified because the unqualified Expense and Mileage here resolve to
        /// the DTO types from the using directive.
        /// </summary>
        Task<bool> DeleteExpenses(IEnumerable<Galdetec.App.Data.Entities.Expense> expenses);
        Task<bool> DeleteMileageExpenses(IEnumerable<Galdetec.App.Data.Entities.Mileage> mileages);
        Task<ApiResult<T>> ManualConciliation<T>(ManualConciliation conciliation);
    }
}
