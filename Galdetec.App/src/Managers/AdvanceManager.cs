/*
 * Reads and writes advances for one profile in the local repositories, keeping each advance's
 * foreign-exchange rows and dynamic field values in step with it. Read paths query the advance
 * repository and then fill in currencies and the report name one advance at a time. SaveAdvance
 * runs inside a synchronizer transaction context: it adds or updates the advance, replaces its
 * child rows, and then commits toward the server. The to-review and report-unlinking helpers write
 * inside no-synchronization contexts. Child rows are linked by the advance's AdvanceIdentifier, as
 * a number for currencies and as its string form for dynamic field values.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Galdetec.App.Managers
{
    /// <summary>
    /// Stateless apart from injected collaborators; every method delegates storage to the
    /// repositories and the synchronizer.
    /// </summary>
    public class AdvanceManager : IAdvanceManager
    {
        private readonly IAdvanceRepository _advanceRepository;
        private readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        private readonly IAdvanceForeignExchangeRepository _advanceForeignExchangeRepository;
        private readonly IAdvanceDynamicFieldRepository _advanceDynamicFieldRepository;
        private readonly IReportRepository _reportRepository;
        private readonly IReportLiquidationRepository _reportLiquidationRepository;
        private readonly ISynchronizer _synchronizer;
        private readonly AutoMapper.IMapper _mapper;

        public AdvanceManager(
            IAdvanceRepository advanceRepository,
            IDynamicFieldValueRepository dynamicFieldValueRepository,
            IAdvanceForeignExchangeRepository advanceForeignExchangeRepository,
            IReportRepository reportRepository,
            ISynchronizer synchronizer,
            IAdvanceDynamicFieldRepository advanceDynamicFieldRepository,
            IReportLiquidationRepository reportLiquidationRepository,
            AutoMapper.IMapper mapper
        )
        {
            _advanceRepository = advanceRepository;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _advanceForeignExchangeRepository = advanceForeignExchangeRepository;
            _advanceDynamicFieldRepository = advanceDynamicFieldRepository;
            _reportRepository = reportRepository;
            _reportLiquidationRepository = reportLiquidationRepository;
            _synchronizer = synchronizer;
            _mapper = mapper;
        }

        public IEnumerable<Advance> GetActiveAdvances(int profileId)
        {
            // The liquidated status is the only thing separating this list from
            // GetLiquidatedAdvances, so the two lists never overlap. Ties on RequestDate fall back
            // to UpdatedAt, then to the identifier.
            var selectedAdvance = _advanceRepository
                .Select(x => !x.IsRemoved && x.IsToReview == false && x.IdProfile == profileId && x.StatusId != (int)DTO.Enum.AdvanceStatusEnum.Liquidated)
                .OrderByDescending(x => x.RequestDate).ThenByDescending(y => y.UpdatedAt).ThenByDescending( z => z.AdvanceIdentifier).ToList();

            return FillAdvances(selectedAdvance);
        }

        public IEnumerable<Advance> GetLiquidatedAdvances(int profileId)
        {
            // Same filters and ordering as GetActiveAdvances, except that only liquidated advances
            // are kept.
            var selectedAdvance = _advanceRepository
                .Select(x => !x.IsRemoved && x.IsToReview == false && x.IdProfile == profileId && x.StatusId == (int)DTO.Enum.AdvanceStatusEnum.Liquidated)
                .OrderByDescending(x => x.RequestDate).ThenByDescending(y => y.UpdatedAt).ThenByDescending( z => z.AdvanceIdentifier).ToList();

            return FillAdvances(selectedAdvance);
        }

        public IEnumerable<Advance> GetAdvancesByReportId(int profileId, int reportId, bool fillAdvances, bool toReview)
        {
            // Unlike the two lists above, toReview must match exactly, so passing true returns
            // only to-review advances for the report.
            var advances = _advanceRepository.Select(i => !i.IsRemoved && i.IdProfile == profileId && i.ReportId == reportId && i.IsToReview == toReview);
            // Without filling, the result has no currencies or report name set by this class.
            if (fillAdvances)
                return FillAdvances(advances.ToList());
            return advances;
        }

        public IEnumerable<ReportLiquidation> GetReportLiquidationBy(Func<Data.Entities.ReportLiquidation, bool> specification)
        {
            return _reportLiquidationRepository.Select(specification);
        }

        public void SaveReportLiquidations(IEnumerable<ReportLiquidation> reportLiquidations, int reportId, int profileId)
        {
            // A null or empty list leaves the stored liquidations untouched rather than clearing
            // them.
            if (reportLiquidations != null && reportLiquidations.Any())
            {
                // Delete before add, so the report's liquidations for this profile are replaced as
                // a whole set.
                _reportLiquidationRepository.DeleteByReportIdAndIdProfile(reportId, profileId);
                _reportLiquidationRepository.Add(reportLiquidations);
            }
        }

        private IEnumerable<Advance> FillAdvances(List<Advance> selectedAdvance)
        {
            // Both fill steps change the advances in place; a null list comes back as an empty
            // one.
            if (selectedAdvance != null)
            {
                FillCurrencies(selectedAdvance);
                FillReportName(selectedAdvance);
            }

            return selectedAdvance ?? new List<Advance>();
        }

        public void SaveDynamicFieldValues(Advance advance)
        {
            // A null or empty list keeps the stored values, so this cannot clear an advance's
            // fields.
            if (advance.DynamicFieldValues != null && advance.DynamicFieldValues.Any())
            {
                // Existing values are keyed by the identifier's string form, e.g. 42 becomes "42";
                // a removed advance only has its values deleted.
                _dynamicFieldValueRepository.DeleteByExternalId(advance.AdvanceIdentifier.ToString());
                if (!advance.IsRemoved)
                {
                    foreach (var dynamicFieldValue in advance.DynamicFieldValues)
                    {
                        // Points each value at the owning advance so the next save's delete finds
                        // it.
                        dynamicFieldValue.ExternalId = advance.AdvanceIdentifier.ToString();
                    }

                    _dynamicFieldValueRepository.Add(advance.DynamicFieldValues);
                }
            }
        }

        public void SaveAdvanceForeignExchanges(Advance advance)
        {
            // Same replace-by-key pattern as SaveDynamicFieldValues, but keyed by identifier and
            // profile together.
            if (advance.Currencies != null && advance.Currencies.Any())
            {
                _advanceForeignExchangeRepository.DeleteByAdvanceIdAndIdProfile(advance.AdvanceIdentifier, advance.IdProfile);
                if (!advance.IsRemoved)
                {
                    foreach (var foreignExchange in advance.Currencies)
                    {
                        foreignExchange.AdvanceId = advance.AdvanceIdentifier;
                    }

                    _advanceForeignExchangeRepository.Add(advance.Currencies);
                }
            }
        }

        public void SaveAdvance(Advance advance, bool useNoSyncContext = false)
        {
            using (var context = _synchronizer.CreateTransactionContext())
            {
                // An identifier of 0 marks a new advance; Add's returned advance, with its
                // identifier, is what the child saves below use, so they must run after it.
                if (advance.AdvanceIdentifier == 0)
                {
                    // This reassignment is local to the method; the caller's variable still refers
                    // to the object it passed in.
                    advance = _advanceRepository.Add(advance);
                }
                else
                {
                    // The no-sync update runs inside its own nested context within the
                    // transaction.
                    if (useNoSyncContext)
                        UpdateAdvanceNoSynchronizationContext(advance);
                    else
                        _advanceRepository.Update(advance);
                }

                SaveAdvanceForeignExchanges(advance);
                SaveDynamicFieldValues(advance);

                // Commit runs only after the advance and both child sets are written, so they go
                // through the same transaction context.
                context.Commit<Data.Entities.Advance>(SynchronizationDirection.ToServer);
            }
        }

        public void UpdateAdvanceNoSynchronizationContext(Advance advance)
        {
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                _advanceRepository.Update(advance);
            }
        }

        public Advance GetAdvanceById(int advanceId, int profileId)
        {
            // Filters on AdvanceId and profile, not on AdvanceIdentifier, and skips removed
            // advances.
            return _advanceRepository.FirstOrDefault(i => !i.IsRemoved && i.AdvanceId == advanceId && i.IdProfile == profileId);
        }

        public Advance GetAdvanceBySeed(string seed)
        {
            // No removed or profile filter here, so any advance with a matching seed can be
            // returned.
            return _advanceRepository.FirstOrDefault(e => e.Seed == seed);
        }

        public List<AdvanceForeignExchange> GetAdvanceCurrenciesByAdvanceId(int AdvanceIdentifier, int profileId)
        {
            return _advanceForeignExchangeRepository.Select(x => !x.IsRemoved && x.IdProfile == profileId && x.AdvanceId == AdvanceIdentifier).ToList()
                   ?? new List<AdvanceForeignExchange>();
        }

        private string GetAdvanceReportName(int reportId)
        {
            // Advances hold the report's external id, so the lookup matches Report.ExternalId; a
            // missing report gives a null name.
            var report = _reportRepository.FirstOrDefault(x => x.ExternalId == reportId);
            return report?.Name;
        }

        private void FillCurrencies(List<Advance> advances)
        {
            foreach (var advance in advances)
            {
                advance.Currencies = GetAdvanceCurrenciesByAdvanceId(advance.AdvanceIdentifier, advance.IdProfile);
            }
        }

        private void FillReportName(List<Advance> advances)
        {
            foreach (var advance in advances)
            {
                // A null or non-positive ReportId leaves ReportName as it was.
                if (advance.ReportId != null && advance.ReportId > 0)
                {
                    advance.ReportName = GetAdvanceReportName(advance.ReportId.Value);
                }
            }
        }

        /// <summary>
        /// Works on data entities rather than DTOs, reading values by the identifier's string form
        /// without removed or profile filters.
        /// </summary>
        public void LoadDynamicFieldValues(IEnumerable<Data.Entities.Advance> advances)
        {
            foreach (var advance in advances)
            {
                advance.DynamicFieldValues = _dynamicFieldValueRepository
                    .Select(v => v.ExternalId == advance.AdvanceIdentifier.ToString())
                    .Select(v => _mapper.Map<Data.Entities.DynamicFieldValue>(v))
                    .Select(v =>
                    {
                        // The field type comes from the dynamic field definition; if none matches
                        // DynamicFieldId, the mapped Type is kept.
                        var dynamicField = _advanceDynamicFieldRepository.FirstOrDefault(f => f.Id == v.DynamicFieldId);
                        if (dynamicField != null)
                        {
                            v.Type = dynamicField.Type;
                        }

                        return v;
                    })
                    .ToList();
            }
        }

        public void LoadAdvanceForeignExchanges(IEnumerable<Data.Entities.Advance> advances)
        {
            foreach (var advance in advances)
            {
                // The mapping projection is not materialized here, so it runs each time Currencies
                // is enumerated.
                advance.Currencies = _advanceForeignExchangeRepository.Select(v => v.AdvanceId == advance.AdvanceIdentifier)
                    .Select(v => _mapper.Map<Data.Entities.AdvanceForeignExchange>(v));
            }
        }

        public List<DynamicFieldValue> GetDynamicFieldValuesByAdvance(Advance advance)
        {
            // Type is set on the objects the repository returns, then the sequence is copied into
            // a list.
            return _dynamicFieldValueRepository.Select(v => v.ExternalId == advance.AdvanceIdentifier.ToString())
                    .Select(v =>
                    {
                        var dynamicField = _advanceDynamicFieldRepository.FirstOrDefault(f => f.Id == v.DynamicFieldId);
                        if (dynamicField != null)
                        {
                            v.Type = dynamicField.Type;
                        }

                        return v;
                    })
                    .ToList();
        }

        public void DeleteToReviewByReportId(int externalId, int idProfile)
        {
            // The two delete methods differ only in the flag passed; this one uses true for the
            // to-review set.
            _advanceRepository.DeleteByReportId(externalId, idProfile, true);
        }

        public void DeleteByReportId(int reportId, int profileId)
        {
            _advanceRepository.DeleteByReportId(reportId, profileId, false);
        }

        public void SaveAdvancesToReview(List<Advance> advances, int idProfile, int toReviewExternalId)
        {
            // The previous to-review advances for the report are deleted first, outside the
            // no-sync context, so a second call replaces rather than duplicates them.
            DeleteToReviewByReportId(toReviewExternalId, idProfile);

            using (_synchronizer.CreateNoSynchronizationContext())
            {
                // The flag is set on the caller's objects before they are added.
                advances.ForEach(x => x.IsToReview = true);
                _advanceRepository.Add(advances);
            }
        }

        public void SaveAdvanceForeignExchangesToReview(List<Advance> advances, int idProfile)
        {
            using (_synchronizer.CreateNoSynchronizationContext())
            {
                advances.ForEach(a =>
                {
                    // The profile must be set first because SaveAdvanceForeignExchanges deletes by
                    // identifier and profile.
                    a.IdProfile = idProfile;
                    SaveAdvanceForeignExchanges(a);
                });
            }
        }

        public void DeleteAdvanceFromReport(int profileId, int reportId)
        {
            // Only non-removed advances that are not under review are unlinked; each keeps
            // existing with ReportId cleared, updated one at a time in its own no-sync context.
            GetAdvancesByReportId(profileId, reportId, false, false).ForEach(i =>
            {
                i.ReportId = null;
                using (_synchronizer.CreateNoSynchronizationContext())
                {
                    _advanceRepository.Update(i);
                }
            });
        }
    }
}
