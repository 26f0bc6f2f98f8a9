/*
 * Response to posting an expense: a string external id plus a nested report-rule outcome holding a
 * report id and an added flag.
 */
namespace Galdetec.Service.Http.Models
{
    public class PostExpenseApiModel
    {
        /// <summary>
        /// This external id is a string, while the report external ids in these models are ints.
        /// </summary>
        public string ExternalId { get; set; }
        public ReportRuleResponse ReportRuleResponse { get; set; }
    }

    public class ReportRuleResponse
    {
        public int ReportId { get; set; }
        public bool Added { get; set; }
    }
}
