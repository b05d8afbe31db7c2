/*
 * Keys shared by several document types; ScannedDocument is the key on OrderMobileDTO's scanned
 * document property.
 */
namespace Demands.Mobile.DTO.Documents.DocumentMobileFields
{
    /// <summary>
    /// Универсальные поля документа
    /// </summary>
    class DocumentMobileField
    {
        public const string ScannedDocument = "scannedDocument";
        public const string ExpenseItem = "expenseItem";
        public const string WaitingForExpenseItem = "waitingForExpenseItem";
    }
}
