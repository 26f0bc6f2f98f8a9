/*
 * Remembers the last sync of one expense, by external id and state, and reports a repeat when the
 * same id comes back within two seconds.
 */
using System;
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    public class ExpenseRepeated
    {
        public string ExternalId { get; set; }

        public ExpenseStateEnum ExpenseState { get; set; }

        public DateTime LastSync { get; set; }

        public ExpenseRepeated(string externalId, ExpenseStateEnum expenseState, DateTime now)
        {
            ExternalId = externalId;
            ExpenseState = expenseState;
            LastSync = now;
        }

        /// <summary>
        /// True, with a message, only for an exact case-sensitive id match no more than two seconds
        /// after LastSync; otherwise false with an empty message.
        /// </summary>
        public bool CheckDuplicity(string externalId, DateTime now, out string message)
        {
            message = string.Empty;
            if (externalId == ExternalId)
            {
                if (now - LastSync <= TimeSpan.FromSeconds(2))
                {
                    // Truncated whole seconds: LastSync 10:00:00.0 and now 10:00:01.7 give 1,
                    // which passed the two-second check above.
                    var segundos = (int)(now - LastSync).TotalSeconds;
                    message =
                        $"Repeated EXPENSE:{externalId};STATE:{ExpenseState} after {segundos} seconds. DAY:{now.Date.ToShortDateString()},HOUR:{now.Hour},MINUTE:{now.Minute},SECOND:{now.Second}";
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
