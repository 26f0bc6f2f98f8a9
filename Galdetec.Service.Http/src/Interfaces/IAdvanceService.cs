/*
 * Contract for advance calls. The reads return the caller-chosen type T directly, while post and
 * put wrap their result in ApiResult.
 */
using System;
using System.Threading.Tasks;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.DTO;

namespace Galdetec.Service.Http.Interfaces
{
    public interface IAdvanceService
    {
        Task<T> GetAdvances<T>(DateTime timeStamp, bool isFirstSync);
        Task<T> GetAdvanceById<T>(int advanceId);
        Task<ApiResult<T>> PostAdvance<T>(Advance advance);
        Task<ApiResult<T>> PutAdvance<T>(Advance advance);
    }
}
