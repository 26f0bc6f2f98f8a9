/*
 * Declares per diem lookups: policies with userId defaulting to 0, items by expense external id,
 * days for a destination across a date range, and rules for a policy between a start time and an
 * end time.
 */
using System.Collections.Generic;
using System;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface IPerDiemManager
    {
        IEnumerable<PerDiemPolicy> GetPerDiemPolicies(int userId = 0);
        List<PerDiemItem> GetPerDiemItems(string expenseExternalId);
        List<PerdiemDay> GetPerDiemDays(int destinationId, DateTime startDatePerDiem, DateTime endDatePerDiem, int userId);
        IEnumerable<PerDiemPolicyRule> GetRulesByPolicyId(int selectedPolicyId, TimeSpan StartTimeValue, TimeSpan EndTimeValue);
        /// <summary>
        /// Takes data entity policies rather than DTOs, with userId defaulting to 0.
        /// </summary>
        void UpdatePerDiemPoliciesDependencies(IEnumerable<Data.Entities.PerDiemPolicy> policies, int userId = 0);
    }
}
