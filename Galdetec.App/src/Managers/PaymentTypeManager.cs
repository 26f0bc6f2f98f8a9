/*
 * Reads payment types from the repository. Every query is limited to the profile id returned by
 * the profile manager's GetActiveUserId and to a given user id. The full list, the
 * OffLine-filtered list and the single lookup all share this profile and user filter.
 */
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;

namespace Galdetec.App.Managers
{
    public class PaymentTypeManager : IPaymentTypeManager
    {
        private readonly IPaymentTypeRepository _paymentRepository;
        private readonly IProfileManager _profileManager;
        private readonly int _currentUserId;

        public PaymentTypeManager(IPaymentTypeRepository paymentRepository, IProfileManager profileManager)
        {
            _paymentRepository = paymentRepository;
            _profileManager = profileManager;
        }
        
        /// <summary>
        /// Delegates to GetAllPaymentTypesByUserId with _currentUserId, so the same active-profile
        /// filter applies.
        /// </summary>
        public IEnumerable<PaymentType> GetCurrentUserAllPaymentTypes()
        {
            return GetAllPaymentTypesByUserId(_currentUserId);
        }

        public IEnumerable<PaymentType> GetPaymentTypesWithoutRealTimeReconcilableTypesByUserId(int userId, bool includeDeleted = false)
        {
            // Starts from the profile- and user-scoped list, which the filter below only narrows.
            // For example, a type with a null ConciliationType and IsRemoved false is kept.
            var result = GetAllPaymentTypesByUserId(userId);

            // A null ConciliationType counts as 1, so only types explicitly set to OffLine are
            // dropped. Removed types are dropped unless includeDeleted is true.
            return result.Where(i => (i.ConciliationType ?? 1) != (int)PaymentType.PaymentTypeConciliationType.OffLine && (includeDeleted || !i.IsRemoved));
        }

        /// <summary>
        /// userId defaults to 0, so callers that omit it match only types whose UserId is 0.
        /// Returns null when no type meets all four conditions.
        /// </summary>
        public PaymentType GetPaymentTypeById(int paymentTypeId, int userId = 0, bool includeDeleted = false)
        {
            var currentProfileId = _profileManager.GetActiveUserId();

            return _paymentRepository.FirstOrDefault(i => i.IdProfile == currentProfileId && (includeDeleted || !i.IsRemoved) && i.Id == paymentTypeId && i.UserId == userId);
        }

        /// <summary>
        /// Removed types are included here. GetPaymentTypesWithoutRealTimeReconcilableTypesByUserId
        /// applies that filter itself.
        /// </summary>
        public IEnumerable<PaymentType> GetAllPaymentTypesByUserId(int userId)
        {
            // The profile id is read on each call, so a change of active user applies to the next
            // query.
            var currentProfileId = _profileManager.GetActiveUserId();

            return _paymentRepository.Select(i => i.IdProfile == currentProfileId && i.UserId == userId);
        }
    }
}
