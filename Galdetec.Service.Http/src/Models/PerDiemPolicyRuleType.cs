/*
 * Id-and-name pair that gives a PerDiemPolicyRuleApiModel its rule type.
 */
namespace Galdetec.Service.Http.Models
{
    public class PerDiemPolicyRuleType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
