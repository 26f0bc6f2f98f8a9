/*
 * A per-diem policy rule as plain properties: a percentage, an operator held as text and a
 * TimeSpan threshold, typed by a nested PerDiemPolicyRuleType.
 */
using System;

namespace Galdetec.Service.Http.Models
{

    public class PerDiemPolicyRuleApiModel
    {
        public int Id { get; set; }

        public decimal Percentage { get; set; }

        /// <summary>
        /// Free text, so nothing in this type limits which operator values a rule can carry.
        /// </summary>
        public string Operator { get; set; }

        public TimeSpan Threshold { get; set; }

        public PerDiemPolicyRuleType RuleType { get; set; }
    }
}
