using Demands.Core.Model.Organization;
#pragma warning disable CA1416 // Проверка совместимости платформы
namespace Solo.Mdm.Shared.Models
{
    /// <summary>
    /// Контакт
    /// </summary>
    internal class Contact
    {
        /// <summary>
        /// Основной контакт
        /// </summary>
        public bool Main { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        public string MiddleName { get; set; }
        /// <summary>
        /// Null means unknown; converting to a contractor turns it into the enum's default value.
        /// </summary>
        public Gender? Gender { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Телефон
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Должность
        /// </summary>
        public string StaffPosition { get; set; }

        /// <summary>
        /// Комментрий
        /// </summary>
        public string Description { get; set; }
    }
}
