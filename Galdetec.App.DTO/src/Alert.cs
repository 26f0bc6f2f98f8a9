/*
 * Alert text tied to a report id and an expense id.
 */
namespace Galdetec.App.DTO
{
    public class Alert : BaseModel
    {
        public int ReportId { get; set; }
        public int ExpenseId { get; set; }
        public string Description { get; set; }
    }
}
