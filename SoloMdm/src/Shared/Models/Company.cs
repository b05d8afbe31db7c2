using System;
using System.Collections.Generic;
#pragma warning disable CA1416 // Проверка совместимости платформы
namespace Solo.Mdm.Shared.Models
{
    /// <summary>
    /// Компания
    /// </summary>
    internal class Company
    {
        /// <summary>
        /// Идентификатор компании
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        public string Name { get; set; }

        public string ShortName { get; set; }

        /// <summary>
        /// ИНН
        /// </summary>
        public string Inn { get; set; }

        /// <summary>
        /// КПП
        /// </summary>
        public string Kpp { get; set; }

        /// <summary>
        /// ОГРН
        /// </summary>
        public string Ogrn { get; set; }

        /// <summary>
        /// Юридический адрес
        /// </summary>
        public Address Address { get; set; } = new Address();

        /// <summary>
        /// Почтовый адрес
        /// </summary>
        public Address PostAddress { get; set; }

        /// <summary>
        /// Основной комментарий
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Телефон
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Контакты (как персональьные так и компаний)
        /// </summary>
        public List<Contact> Contacts { get; set; } = new List<Contact>();

        /// <summary>
        /// Банковские счета
        /// </summary>
        public List<BankAccount> BankAccounts { get; set; } = new List<BankAccount>();

        /// <summary>
        /// Identity is the Id alone, so two instances with different data but one Id are equal in
        /// hash-based collections.
        /// </summary>
        public override int GetHashCode() => Id.GetHashCode();

        /// <summary>
        /// Must stay consistent with GetHashCode; only another Company with the same Id is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Company comp)
            {
                return Id.Equals(comp.Id);
            }
            return false;
        }
    }
}
