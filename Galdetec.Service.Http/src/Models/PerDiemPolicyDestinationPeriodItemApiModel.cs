/*
 * Per-diem destination policy period item as plain get/set properties: an id, a name, a mobile
 * literal key, optional start and end times, a decimal amount and a last-day flag.
 */
using System;

namespace Galdetec.Service.Http.Models
{

    public class PerDiemPolicyDestinationPeriodItemApiModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LiteralKeyMobile { get; set; }
        /// <summary>
        /// Both bounds are nullable, so a consumer must handle an item that has no start time, no
        /// end time, or neither.
        /// </summary>
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public decimal Amount { get; set; }
        public bool ApplyToLastDay { get; set; }
    }
}
