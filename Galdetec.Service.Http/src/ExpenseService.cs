/*
 * Wraps the server's expense endpoints for a client app, turning domain objects into API models
 * with AutoMapper and sending them through the inherited GetAsync, PostAsync, PutAsync and
 * DeleteAsync helpers. Reads map each returned API model to the caller's requested type, while
 * writes serialize the mapped model to JSON before sending it. PutExpense is the one call with
 * extra work: before sending, it compares the expense against the previous PutExpense call, and it
 * records timing around the request. That record lives in static fields, so it is shared by every
 * ExpenseService instance in the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using App = Galdetec.App;
using GaldetecService = Galdetec.Service.Http.Interfaces;
using GaldetecServiceModels = Galdetec.Service.Http.Models;
using Galdetec.App.Core.Infrastructure;
using Galdetec.Service.Http.Models;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Polly;
using IdentityModel.Client;
using Newtonsoft.Json;
using Galdetec.App.DTO;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Managers;

namespace Galdetec.Service.Http
{
    public class ExpenseService : BaseService, GaldetecService.IExpenseService
    {
        private readonly ITimeHandler _timeHandler;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IMapper _mapper;
        /// <summary>
        /// Holds the expense from the most recent PutExpense call, whatever its ExternalId, so the
        /// next call can compare against it.
        /// </summary>
        private static Expense _lastExpensePut;
        /// <summary>
        /// Stamped at the start of each PutExpense call; this is the value the two-second window is
        /// measured from.
        /// </summary>
        private static DateTime _lastExpensePutBeginDateTime;
        /// <summary>
        /// Stamped only after the PUT returns, and used only as extra data in the next
        /// possible-duplicate event.
        /// </summary>
        private static DateTime _lastExpensePutEndDateTime;
        /// <summary>
        /// The guid passed with the previous PutExpense call, reported next to the current one when
        /// a repeat is detected.
        /// </summary>
        private static string _lastGuid;

        public ExpenseService(string baseUrl, string[] publicKeys, string rawData, string passPhrase, ISecureManager secureManager, IDeviceInfoProvider deviceInfoProvider, GaldetecService.IIdentityServerService identityServerService, ITokenExpirationHandler tokenExpirationHandler, ITimeHandler timeHandler, IMapper mapper) :
            base(baseUrl, publicKeys, rawData, passPhrase, secureManager, deviceInfoProvider, identityServerService, tokenExpirationHandler)
        {
            this._timeHandler = timeHandler;
            _deviceInfoProvider = deviceInfoProvider;
            _mapper = mapper;
        }

        public async Task<T> GetNewImageUrl<T>(string externalId)
        {
            var address = $"Api/Expense/Image/{externalId}";
            return await this.GetAsync<T>(address);
        }

        public async Task<T> GetAttachedImage<T>(string imageId)
        {
            var address = $"Api/Expense/AttachImage/{imageId}";
            return await this.GetAsync<T>(address);
        }

        public async Task<IEnumerable<T>> GetExpense<T>(DateTime timestamp, bool isFirstSync, string code)
        {
            // The "O" format writes the timestamp in round-trip ISO 8601 form, so the server
            // receives it with full precision and its kind.
            var address = $"Api/v4/Expense?UpdatedAt={timestamp.ToString("O")}&isFirstSync={isFirstSync}&code={code}";
            var result = await GetAsync<IEnumerable<ExpenseApiModel>>(address);

            // A null response gives an empty sequence rather than null. Select is lazy, so each
            // item is mapped only when the caller enumerates the result.
            return result == null ? Enumerable.Empty<T>() : result.Select(d => _mapper.Map<GaldetecServiceModels.ExpenseApiModel, T>(d));
        }

        public async Task<IEnumerable<T>> GetMileageExpense<T>(DateTime timestamp, bool isFirstSync, string code)
        {
            var address = $"Api/v3/MileageExpense?UpdatedAt={timestamp.ToString("O")}&isFirstSync={isFirstSync}&code={code}";
            var result = await GetAsync<IEnumerable<MileageApiModel>>(address);

            return result == null ? Enumerable.Empty<T>() : result.Select(d => _mapper.Map<GaldetecServiceModels.MileageApiModel, T>(d));
        }

        public async Task<T> GetBankMovementByExternalId<T>(string externalId, string code)
        {
            var address = $"Api/v2/Expense/CardTransactionByExternalId?ExternalId={externalId}&Code={code}";
            var result = await GetAsync<ExpenseApiModel>(address);
            // The server model is mapped straight to T without a null check, unlike the list reads
            // above.
            return _mapper.Map<GaldetecServiceModels.ExpenseApiModel, T>(result);
        }

        public async Task<T> GetExpenseByExternalId<T>(string externalId)
        {
            var address = $"Api/Expense/{externalId}";
            var result = await GetAsync<ExpenseApiModel>(address);

            return _mapper.Map<GaldetecServiceModels.ExpenseApiModel, T>(result);
        }

        public async Task<ApiResult<T>> PostExpense<T>(Expense expense)
        {
            var address = "Api/Expense/Manually";
            // POST and PUT to the same "Manually" address use different API models:
            // PostManualExpenseApiModel here and PutExpenseApiModel in PutExpense.
            var model = _mapper.Map<Expense, PostManualExpenseApiModel>(expense);
            var serializedModel = JsonConvert.SerializeObject(model);
            return await PostAsync<T>(address, serializedModel);
        }

        public async Task<ApiResult<T>> PostMileageExpense<T>(Mileage mileage)
        {
            var address = $"Api/Expense/Mileage";
            // Posting a mileage expense reuses PutMileageApiModel, the same model
            // PutMileageExpense sends.
            var model = _mapper.Map<Mileage, PutMileageApiModel>(mileage);
            var serializedModel = JsonConvert.SerializeObject(model);
            return await PostAsync<T>(address, serializedModel);
        }

        public async Task<ApiResult<T>> PostPerDiemExpense<T>(Expense perDiem)
        {
            var address = $"Api/Expense/PerDiem";
            var model = _mapper.Map<Expense, PostPerDiemExpenseApiModel>(perDiem);
            var serializedModel = JsonConvert.SerializeObject(model);
            return await PostAsync<T>(address, serializedModel);
        }

        public async Task<ApiResult<T>> PutExpense<T>(Expense expense, string guid)
        {
            // This check runs before the request so the begin time is stamped at the start of the
            // call. A second call can then be caught while the first is still waiting for the
            // server.
            CheckExpensesDuplicity(expense, guid);

            var address = "Api/Expense/Manually";
            var model = _mapper.Map<Expense, PutExpenseApiModel>(expense);
            var serializedModel = JsonConvert.SerializeObject(model);

            var result = await PutAsync<T>(address, serializedModel);

            // Written after the await, so it reflects when this PUT finished.
            _lastExpensePutEndDateTime = _timeHandler.GetUTCDate();

            return result;
        }

        public async Task<ApiResult<T>> PutMileageExpense<T>(Mileage mileage)
        {
            var address = $"Api/Expense/Mileage";
            var model = _mapper.Map<Mileage, PutMileageApiModel>(mileage);
            var serializedModel = JsonConvert.SerializeObject(model);
            return await PutAsync<T>(address, serializedModel);
        }

        public async Task<ApiResult<T>> PutPerDiemExpense<T>(Expense perDiem)
        {
            var address = $"Api/Expense/PerDiem";
            var model = _mapper.Map<Expense, PutPerDiemExpenseApiModel>(perDiem);
            var serializedModel = JsonConvert.SerializeObject(model);

            return await PutAsync<T>(address, serializedModel);
        }

        /// <summary>
        /// Returns whether the server accepted the delete.
        /// </summary>
        public async Task<bool> DeleteExpense(string externalId)
        {
            var address = "Api/Expense";
            // Only the Succeeded flag of the delete result reaches the caller.
            return (await DeleteAsync($"{address}/{externalId}")).Succeeded;
        }

        public async Task<bool> DeleteExpenses(IEnumerable<App.Data.Entities.Expense> expenses)
        {
            // Deletes are awaited one at a time, in the order of the sequence. The bool from each
            // DeleteExpense is not inspected.
            foreach (var e in expenses)
            {
                await DeleteExpense(e.ExternalId);
            }

            // The value is true whenever the loop finishes without an exception, whatever each
            // delete reported.
            return true;
        }

        /// <summary>
        /// Mileage entries are removed through the same Api/Expense/{ExternalId} address as
        /// ordinary expenses.
        /// </summary>
        public async Task<bool> DeleteMileageExpenses(IEnumerable<App.Data.Entities.Mileage> mileageExpenses)
        {
            foreach (var e in mileageExpenses)
            {
                await DeleteExpense(e.ExternalId);
            }

            return true;
        }

        public async Task<ApiResult<T>> ManualConciliation<T>(ManualConciliation conciliation)
        {
            var address = "Api/Payment/Conciliation";
            var model = _mapper.Map<ManualConciliation, ManualConciliationApiModel>(conciliation);
            var serializedModel = JsonConvert.SerializeObject(model);
            // The conciliation is sent as a PUT to the payment address, not through any expense
            // address.
            return await PutAsync<T>(address, serializedModel);
        }

        #region Duplicity

        /// <summary>
        /// Reports a possible duplicate when the same ExternalId is PUT again less than two seconds
        /// after the previous PutExpense began. Only the immediately preceding call is compared.
        /// For example, if "A" is put at 10:00:00.0 and again at 10:00:01.5, the 1.5 s gap triggers
        /// an event. A second put at exactly 10:00:02.0 does not, because the comparison is strict.
        /// With the order A, B, A inside two seconds, nothing is reported, because B replaced A as
        /// the last expense. The method only records analytics and never blocks the request.
        /// </summary>
        private void CheckExpensesDuplicity(Expense expense, string guid)
        {
            var now = _timeHandler.GetUTCDate();
            if (_lastExpensePut != null && expense.ExternalId == _lastExpensePut.ExternalId && now - _lastExpensePutBeginDateTime < TimeSpan.FromSeconds(2))
            {
                // Times are sent as tick counts so the three instants can be compared exactly.
                // Fields ending in _1 describe the previous call and fields ending in _2 describe
                // the current one.
                var eventData = new Dictionary<string, string>
                {
                    { "ExternalId", expense.ExternalId },
                    { "_lastExpensePutBeginDateTime", _lastExpensePutBeginDateTime.Ticks.ToString()},
                    { "_lastExpensePutEndDateTime", _lastExpensePutEndDateTime.Ticks.ToString()},
                    { "Now", now.Ticks.ToString() },
                    { "Guid_1",  _lastGuid},
                    { "Guid_2",  guid},
                    { "Id_1",  _lastExpensePut.Id.ToString()},
                    { "Id_2",  expense.Id.ToString() },
                    { "IdProfile_1",  _lastExpensePut.IdProfile.ToString()},
                    { "IdProfile_2",  expense.IdProfile.ToString() },
                    { "State_1",  _lastExpensePut.State.ToString()},
                    { "State_2",  expense.State.ToString() },
                    { "SyncState_1",  _lastExpensePut.SyncState.ToString()},
                    { "SyncState_2",  expense.SyncState.ToString() },
                    { "Seed_1",  _lastExpensePut.Seed.ToString()},
                    { "Seed_2",  expense.Seed.ToString() },
                    { "UpdatedAt_1",  _lastExpensePut.UpdatedAt.ToString()},
                    { "UpdatedAt_2",  expense.UpdatedAt.ToString() }
                };

                // The event name includes the app version, so each version appears as a separately
                // named event.
                Analytics.TrackEvent($"Possible duplicated expense {_deviceInfoProvider.AppVersion}", eventData);
            }

            // The stored state is replaced on every call, whether or not an event was raised, so
            // the window always starts from the latest PutExpense.
            _lastExpensePut = expense;
            _lastExpensePutBeginDateTime = now;
            _lastGuid = guid;
        }

        #endregion
    }
}
