/*
 * Reads and rewrites the local per-diem tree for the active profile: policies own destinations and
 * rules, destinations own dated periods, and periods own priced items. Queries and writes are
 * scoped by the active profile id plus a UserId, where 0 marks the profile's own records and
 * another value marks another user's policies kept for review. Reads build per-day item lists by
 * matching each day to a period; writes delete a policy's stored children and re-add them from an
 * incoming graph, skipping removed policies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using DTO = Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Xamarin.Forms.Internals;

namespace Galdetec.App.Synchronizers.Masters
{
    public class PerDiemManager : IPerDiemManager
    {
        private readonly IProfileManager _profileManager;
        private readonly IPerDiemPolicyRepository _perDiemPolicyRepository;
        private readonly IPerDiemPolicyRuleRepository _perDiemPolicyRuleRepository;
        private readonly IPerDiemPolicyDestinationRepository _perDiemPolicyDestinationRepository;
        private readonly IPerDiemPolicyDestinationPeriodRepository _perDiemPolicyDestinationPeriodRepository;
        private readonly IPerDiemPolicyDestinationPeriodItemRepository _perDiemPolicyDestinationPeriodItemRepository;
        private readonly IPerDiemItemRepository _perDiemItemRepository;

        public PerDiemManager(IProfileManager profileManager
            , IPerDiemPolicyRepository perDiemPolicyRepository
            , IPerDiemPolicyRuleRepository perDiemPolicyRuleRepository
            , IPerDiemPolicyDestinationRepository perDiemPolicyDestinationRepository
            , IPerDiemPolicyDestinationPeriodRepository perDiemPolicyDestinationPeriodRepository
            , IPerDiemPolicyDestinationPeriodItemRepository perDiemPolicyDestinationPeriodItemRepository
            , IPerDiemItemRepository perDiemItemRepository)
        {
            _profileManager = profileManager;
            _perDiemPolicyRepository = perDiemPolicyRepository;
            _perDiemPolicyRuleRepository = perDiemPolicyRuleRepository;
            _perDiemPolicyDestinationRepository = perDiemPolicyDestinationRepository;
            _perDiemPolicyDestinationPeriodRepository = perDiemPolicyDestinationPeriodRepository;
            _perDiemPolicyDestinationPeriodItemRepository = perDiemPolicyDestinationPeriodItemRepository;
            _perDiemItemRepository = perDiemItemRepository;
        }

        /// <summary>
        /// Returns active, non-removed policies for the given user under the active profile, each
        /// with its active, non-deleted destinations attached. The default userId of 0 selects the
        /// profile's own policies.
        /// </summary>
        public IEnumerable<DTO.PerDiemPolicy> GetPerDiemPolicies(int userId = 0)
        {
            var profileId = _profileManager.GetActiveUserId();

            var policies = _perDiemPolicyRepository.Select(i =>
                    i.IdProfile == profileId &&
                    i.UserId == userId &&
                    i.Active &&
                    !i.IsRemoved
            );

            var policyIds = policies.Select(i => i.Id);

            // Destinations are loaded in one query for all selected policy ids and then split per
            // policy.
            var policyDestinations = _perDiemPolicyDestinationRepository.Select(i =>
                i.IdProfile == profileId &&
                i.UserId == userId &&
                policyIds.Contains(i.PerDiemPolicyId) &&
                i.Active &&
                !i.Deleted
            );

            policies.ForEach(i =>
            {
                // Where is deferred, so each policy's Destinations re-filters the shared
                // destination set whenever it is enumerated.
                i.Destinations = policyDestinations.Where(j => j.PerDiemPolicyId == i.Id);
            });

            return policies;
        }

        /// <summary>
        /// Builds one entry for each day that EachDayUntil yields between start and end, each
        /// holding the positive-amount items of the period that covers that day.
        /// </summary>
        public List<DTO.PerdiemDay> GetPerDiemDays(int destinationId, DateTime startDatePerDiem, DateTime endDatePerDiem, int userId)
        {
            var days = new List<DTO.PerdiemDay>();
            var profileId = _profileManager.GetActiveUserId();

            var periods = GetPerDiemPeriods(profileId, destinationId, userId, startDatePerDiem, endDatePerDiem);

            // Precondition: the destination must have at least one period for this profile and
            // user. The earliest period is fetched with First, which throws when none exists, and
            // this happens even if every day is covered.
            var firstPeriodId = GetPerDiemFirstPeriod(profileId, destinationId, userId).Id;

            foreach (var day in startDatePerDiem.EachDayUntil(endDatePerDiem))
            {
                // Takes the first candidate that starts on or before the day and is open-ended or
                // ends on or after it. With one period on days 1–10 and another from day 11 with
                // no end, day 12 picks the second. If no period covers the day, periodId is null
                // and the earliest period is used.
                var periodId = periods.FirstOrDefault(x => x.StartDate <= day && (x.EndDate == null || x.EndDate >= day))?.Id;

                // Runs one repository query per day; items with an amount of zero or less are left
                // out of that day.
                var items = _perDiemPolicyDestinationPeriodItemRepository.Select(x =>
                            x.IdProfile == profileId && x.UserId == userId && x.PerDiemPolicyDestinationPeriodId == (periodId ?? firstPeriodId) &&
                            x.Amount > 0);

                var itemDays = MapItemToDayItem(items);

                days.Add(new DTO.PerdiemDay
                {
                    Day = day,
                    Items = itemDays
                });
            }

            return days;
        }

        /// <summary>
        /// Matches only on the expense's external id, with no profile or user filter, and
        /// materializes the result into a list.
        /// </summary>
        public List<DTO.PerDiemItem> GetPerDiemItems(string expenseExternalId)
        {
            return _perDiemItemRepository.Select(x => x.ExpenseExternalId == expenseExternalId).ToList();
        }

        /// <summary>
        /// Routes by userId: 0 replaces the active profile's own policy children policy by policy,
        /// while any other value wipes and rebuilds everything stored for that user.
        /// </summary>
        public void UpdatePerDiemPoliciesDependencies(IEnumerable<PerDiemPolicy> policies, int userId = 0)
        {
            if (userId == 0)
            {
                UpdateOwnPerDiemPoliciesDependencies(policies);
            }
            else
            {
                UpdatePerDiemPoliciesDependenciesToReview(policies, userId);
            }
        }

        /// <summary>
        /// FirstDay rules test StartTimeValue and LastDay rules test EndTimeValue. "&lt;" matches
        /// when the time is at or before the threshold and "&gt;" when at or after it, so a time
        /// equal to the threshold matches both. For example, a FirstDay "&lt;" rule at 14:00
        /// matches a start of 09:00, while its "&gt;" counterpart does not. Any other operator or
        /// rule type never matches.
        /// </summary>
        public IEnumerable<DTO.PerDiemPolicyRule> GetRulesByPolicyId(int selectedPolicyId, TimeSpan StartTimeValue, TimeSpan EndTimeValue)
        {
            var profileId = _profileManager.GetActiveUserId();

            return _perDiemPolicyRuleRepository.Select(x =>
                x.IdProfile == profileId &&
                (x.PerDiemPolicyId == selectedPolicyId) &&
                ((x.RuleTypeId == (int)DTO.Enum.PerDiemRuleEnum.FirstDay && x.Operator == "<" && StartTimeValue <= x.Threshold) ||
                 (x.RuleTypeId == (int)DTO.Enum.PerDiemRuleEnum.FirstDay && x.Operator == ">" && StartTimeValue >= x.Threshold) ||
                 (x.RuleTypeId == (int)DTO.Enum.PerDiemRuleEnum.LastDay && x.Operator == "<" && EndTimeValue <= x.Threshold) ||
                 (x.RuleTypeId == (int)DTO.Enum.PerDiemRuleEnum.LastDay && x.Operator == ">" && EndTimeValue >= x.Threshold))
            );
        }

        private List<DTO.PerDiemDayItems> MapItemToDayItem(IEnumerable<DTO.PerDiemPolicyDestinationPeriodItem> items)
        {
            var result = new List<DTO.PerDiemDayItems>();
            foreach (var item in items)
            {
                result.Add(new DTO.PerDiemDayItems
                {
                    Id = item.Id,
                    Name = GetItemName(item),
                    Amount = item.Amount,
                    StartTime = item.StartTime,
                    EndTime = item.EndTime,
                    ApplyToLastDay = item.ApplyToLastDay
                });
            }

            return result;
        }

        /// <summary>
        /// Prefers the literal looked up by LiteralKey and falls back to the stored Name when that
        /// literal is null or empty.
        /// </summary>
        private string GetItemName(DTO.PerDiemPolicyDestinationPeriodItem item)
        {
            var customName = LiteralsHelper.GetLiteral(item.LiteralKey);
            if (!string.IsNullOrEmpty(customName))
            {
                return customName;
            }

            return item.Name;
        }

        /// <summary>
        /// Selects the destination's periods that overlap the range: a period qualifies when it
        /// starts on or before the range end and is open-ended or ends on or after the range start.
        /// A period from day 5 to day 8 overlaps a range of days 7 to 12; one ending on day 6 does
        /// not.
        /// </summary>
        private IEnumerable<DTO.PerDiemPolicyDestinationPeriod> GetPerDiemPeriods(int profileId, int destinationId, int userId
            , DateTime startDatePerDiem, DateTime endDatePerDiem)
        {
            return _perDiemPolicyDestinationPeriodRepository.Select(x =>
                         x.IdProfile == profileId && x.UserId == userId && x.PerDiemPolicyDestinationId == destinationId &&
                         (//whole range inside a period
                             x.StartDate <= startDatePerDiem && x.EndDate >= endDatePerDiem ||
                             //range overlapping a period
                             x.StartDate <= endDatePerDiem && (x.EndDate == null || startDatePerDiem <= x.EndDate)
                         )
                     );
        }

        /// <summary>
        /// Returns the destination's earliest period by StartDate, which serves as the fallback for
        /// days that no candidate period covers.
        /// </summary>
        private DTO.PerDiemPolicyDestinationPeriod GetPerDiemFirstPeriod(int profileId, int destinationId, int userId)
        {
            return _perDiemPolicyDestinationPeriodRepository.Select(x =>
                    x.IdProfile == profileId && x.UserId == userId && x.PerDiemPolicyDestinationId == destinationId
                ).OrderBy(x => x.StartDate)
                .First();
        }

        /// <summary>
        /// For each incoming policy, deletes its stored destinations, periods, items and rules,
        /// then re-adds them from the incoming graph with UserId 0. A policy marked removed is only
        /// cleared.
        /// </summary>
        private void UpdateOwnPerDiemPoliciesDependencies(IEnumerable<PerDiemPolicy> policies)
        {
            var idProfile = _profileManager.GetActiveUserId();
            var userId = 0;

            foreach (var policy in policies)
            {
                // Periods and items are deleted only for the destinations and periods present in
                // the incoming graph, whereas destinations and rules are deleted by policy id.
                DeletePerDiemPolicyDestinations(policy.Id, policy.Destinations, idProfile);
                _perDiemPolicyRuleRepository.DeleteByPerDiemPolicyId(policy.Id, idProfile, 0);

                if (!policy.IsRemoved)
                {
                    AddPerDiemPolicyDependencies(policy, idProfile, userId);
                }
            }
        }

        private void AddPerDiemPolicyDependencies(PerDiemPolicy policy, int idProfile, int userId)
        {
            AddPerDiemDestinations(policy, idProfile, userId);
            AddPerDiemRules(policy, idProfile, userId);
        }

        /// <summary>
        /// Children are cleared first: each destination's periods and items are removed before the
        /// destinations themselves, using the ids carried by the incoming objects.
        /// </summary>
        private void DeletePerDiemPolicyDestinations(int policyId, IEnumerable<PerDiemPolicyDestination> destinations, int idProfile)
        {
            foreach (var destination in destinations)
            {
                DeletePerDiemPolicyDestinationPeriods(destination.Id, destination.Periods, idProfile);
            }

            _perDiemPolicyDestinationRepository.DeleteByPerDiemPolicyId(policyId, idProfile, 0);
        }

        private void DeletePerDiemPolicyDestinationPeriods(int destinationId, IEnumerable<PerDiemPolicyDestinationPeriod> periods, int idProfile)
        {
            foreach (var period in periods)
            {
                DeletePerDiemPolicyDestinationPeriodItems(period.Id, idProfile);
            }

            _perDiemPolicyDestinationPeriodRepository.DeleteByPerDiemPolicyDestinationId(destinationId, idProfile, 0);
        }

        private void DeletePerDiemPolicyDestinationPeriodItems(int periodId, int idProfile)
        {
            _perDiemPolicyDestinationPeriodItemRepository.DeleteByPerDiemPolicyDestinationPeriodId(periodId, idProfile, 0);
        }

        /// <summary>
        /// Clears every destination, period, item and rule stored for this user under the active
        /// profile in one pass, regardless of policy, then re-adds the non-removed policies with
        /// that UserId.
        /// </summary>
        private void UpdatePerDiemPoliciesDependenciesToReview(IEnumerable<PerDiemPolicy> policies, int userId)
        {
            var idProfile = _profileManager.GetActiveUserId();

            _perDiemPolicyDestinationRepository.DeleteByUserId(userId, idProfile);
            _perDiemPolicyDestinationPeriodRepository.DeleteByUserId(userId, idProfile);
            _perDiemPolicyDestinationPeriodItemRepository.DeleteByUserId(userId, idProfile);
            _perDiemPolicyRuleRepository.DeleteByUserId(userId, idProfile);

            foreach (var policy in policies)
            {
                if (!policy.IsRemoved)
                {
                    AddPerDiemPolicyDependencies(policy, idProfile, userId);
                }
            }
        }

        /// <summary>
        /// Inserts each destination and then its periods, so the tree is written top-down. The
        /// parent's Id becomes the foreign key, and IdProfile and UserId come from the caller
        /// rather than from the source object.
        /// </summary>
        private void AddPerDiemDestinations(PerDiemPolicy policy, int idProfile, int userId)
        {
            foreach (var destination in policy.Destinations)
            {
                _perDiemPolicyDestinationRepository.Add(new Galdetec.App.DTO.PerDiemPolicyDestination
                {
                    Id = destination.Id,
                    Name = destination.Name,
                    IdProfile = idProfile,
                    UserId = userId,
                    PerDiemPolicyId = policy.Id,
                    Active = destination.Active,
                    CurrencyId = destination.CurrencyId,
                    Deleted = destination.Deleted
                });

                AddPerDiemDestinationPeriods(destination, idProfile, userId);
            }
        }

        private void AddPerDiemDestinationPeriods(PerDiemPolicyDestination destination, int idProfile, int userId)
        {
            foreach (var period in destination.Periods)
            {
                _perDiemPolicyDestinationPeriodRepository.Add(new Galdetec.App.DTO.PerDiemPolicyDestinationPeriod
                {
                    Id = period.Id,
                    PerDiemPolicyDestinationId = destination.Id,
                    IdProfile = idProfile,
                    UserId = userId,
                    StartDate = period.StartDate,
                    EndDate = period.EndDate
                });

                AddPerDiemDestinationPeriodItems(period, idProfile, userId);
            }
        }

        private void AddPerDiemDestinationPeriodItems(PerDiemPolicyDestinationPeriod period, int idProfile, int userId)
        {
            foreach (var item in period.Items)
            {
                _perDiemPolicyDestinationPeriodItemRepository.Add(new Galdetec.App.DTO.PerDiemPolicyDestinationPeriodItem
                {
                    Id = item.Id,
                    PerDiemPolicyDestinationPeriodId = period.Id,
                    IdProfile = idProfile,
                    UserId = userId,
                    LiteralKey = item.LiteralKey,
                    Name = item.Name,
                    StartTime = item.StartTime,
                    EndTime = item.EndTime,
                    Amount = item.Amount,
                    ApplyToLastDay = item.ApplyToLastDay
                });
            }
        }

        /// <summary>
        /// Rules are copied with the threshold and operator that GetRulesByPolicyId later
        /// evaluates, and are linked to the policy by its Id.
        /// </summary>
        private void AddPerDiemRules(PerDiemPolicy policy, int idProfile, int userId)
        {
            foreach (var rule in policy.Rules)
            {
                _perDiemPolicyRuleRepository.Add(new Galdetec.App.DTO.PerDiemPolicyRule
                {
                    Id = rule.Id,
                    IdProfile = idProfile,
                    UserId = userId,
                    PerDiemPolicyId = policy.Id,
                    RuleTypeId = rule.RuleTypeId,
                    Operator = rule.Operator,
                    Percentage = rule.Percentage,
                    Threshold = rule.Threshold
                });
            }
        }
    }
}
