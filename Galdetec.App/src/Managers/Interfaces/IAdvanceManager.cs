/*
 * Declares per-profile persistence for advances. Reads return DTOs by active or liquidated state,
 * by report, by id or by seed. Save methods write advances together with their dynamic field
 * values and foreign exchanges. Separate to-review methods save and delete copies keyed by a
 * to-review external id. The Load methods take data-layer entities rather than DTOs.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IAdvanceManager
    {
        IEnumerable<Advance> GetActiveAdvances(int profileId);
        IEnumerable<Advance> GetLiquidatedAdvances(int profileId);
        /// <summary>
        /// The fillAdvances and toReview flags are passed through to the implementer. toReview
        /// matches the to-review save and delete methods below.
        /// </summary>
        IEnumerable<Advance> GetAdvancesByReportId(int profileId, int reportId, bool fillAdvances, bool toReview);
        /// <summary>
        /// The specification is a predicate over the data entity, not the DTO, so filters are
        /// written against stored fields while DTOs come back.
        /// </summary>
        IEnumerable<ReportLiquidation> GetReportLiquidationBy(System.Func<Data.Entities.ReportLiquidation, bool> specification);
        void SaveReportLiquidations(IEnumerable<ReportLiquidation> reportLiquidations, int reportId, int profileId);
        void SaveDynamicFieldValues(Advance advance);
        void SaveAdvanceForeignExchanges(Advance advance);
        /// <summary>
        /// useNoSyncContext defaults to false. UpdateAdvanceNoSynchronizationContext is the
        /// separate update method named for that context.
        /// </summary>
        void SaveAdvance(Advance advance, bool useNoSyncContext = false);
        void UpdateAdvanceNoSynchronizationContext(Advance advance);
        void LoadDynamicFieldValues(IEnumerable<Data.Entities.Advance> advances);
        void LoadAdvanceForeignExchanges(IEnumerable<Data.Entities.Advance> advances);
        List<DynamicFieldValue> GetDynamicFieldValuesByAdvance(Advance advance);
        Advance GetAdvanceById(int advanceId, int profileId);
        Advance GetAdvanceBySeed(string seed);
        void DeleteToReviewByReportId(int externalId, int profileId);
        void SaveAdvancesToReview(List<Advance> Advances, int idProfile, int toReviewExternalId);
        void SaveAdvanceForeignExchangesToReview(List<Advance> advances, int profileId);
        void DeleteAdvanceFromReport(int profileId, int reportId);
        void DeleteByReportId(int reportId, int profileId);
        List<AdvanceForeignExchange> GetAdvanceCurrenciesByAdvanceId(int AdvanceIdentifier, int profileId);
    }
}
