/*
 * Pairs an account number with the bank that holds it.
 */
#pragma warning disable CA1416 // Проверка совместимости платформы
namespace Solo.Mdm.Shared.Models
{
    public class BankAccount
    {
        /// <summary>
        /// Номер счета
        /// </summary>
        public string AccountNumber { get; set; }

        public Bank Bank { get; set; }
    }
}
