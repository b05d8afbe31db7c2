#pragma warning disable CA1416 // Проверка совместимости платформы
namespace Solo.Mdm.Shared.Models
{
    /// <summary>
    /// Банковский счёт
    /// </summary>
    public record Bank
    {
        /// <summary>
        /// БИК
        /// </summary>
        public string Bic { get; init; }

        /// <summary>
        /// Название банка
        /// </summary>
        public string BankName { get; init; }

        /// <summary>
        /// Счёт
        /// </summary>
        public string Account { get; init; }
    }
}
