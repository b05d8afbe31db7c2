/*
 * Extends the document shape with two values, each tagged with a CustomField key string.
 */
namespace Demands.Mobile.DTO.Documents
{
    public class DemandMobileDTO : DocumentMobileDTO
    {
        [CustomField("expenseItem")]
        public string ExpenseItem { get; set; }

        [CustomField("waitingForExpenseItem")]
        public bool WaitingForExpenseItem { get; set; }
    }
}
