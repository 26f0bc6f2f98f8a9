using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    /// <summary>
    /// The active user's reports: local copies, their expenses, and approved reports fetched from
    /// the server.
    /// </summary>
    public interface IReportManager
    {
        /// <summary>
        /// Raised when an approved-reports fetch ends: (local reports changed, server returned
        /// any), or (null, null) when it failed.
        /// </summary>
        event Action<bool?, bool?> EndGettingApprovedReports;

        void SaveExpensesToReport(IEnumerable<Expense> expenses, IEnumerable<Mileage> mileages, int externalReportId);
        void RemoveExpensesFromReport(IEnumerable<SummarizedExpense> expenses);
        IEnumerable<Report> GetReports(int profileId);
        Report GetReport(string seed);
        Report GetReport(int identifierId);
        IEnumerable<Report> GetApprovedReports(int profileId);
        void LoadDynamicFieldValues(IEnumerable<Data.Entities.Report> reports);
        void LoadExpensesToAdd(IEnumerable<Data.Entities.Report> reports);
        BaseReport ShowClockReport(int reportIdentifier);
        Task CheckApprovedReports(int pageNum = 1);
        Task CheckIndividualApprovedReport(int externalId);
        Report CreateFastReport();
        void SaveOverlapedReportExpenses(Data.Entities.Report report);
        void SaveOverlapedReportExpenses(IEnumerable<string> reportExpenses, Data.Entities.Report report);
        void RemoveAlerts(int reportId, IEnumerable<int> expenseId);
        bool GettingApprovedReports();
        Report GetReportByExternalId(int profileId, int externalId);
        IEnumerable<Report> GetReportsByExternalId(IEnumerable<int> reportExternalIds);
        string GetCultureInfoCode();
    }
}
