using JetBrains.Annotations;
using System;

namespace Demands.Services.Cryptography;

/// <summary>
/// Информация сертификата
/// </summary>
public class CertificateInfo
{
    /// <summary>
    /// Signer personal data from the certificate; every field may be null.
    /// </summary>
    public class PersonInfo
    {
        /// <summary>
        /// ФИО
        /// </summary>
        [CanBeNull] 
        public string FullName { get; init; }

        /// <summary>
        /// ИНН
        /// </summary>
        [CanBeNull] 
        public string Inn { get; init; }

        /// <summary>
        /// СНИЛС
        /// </summary>
        [CanBeNull] 
        public string Snils { get; init; }
    }

    /// <summary>
    /// Информация об организации
    /// </summary>
    public class OrganizationInfo
    {
        /// <summary>
        /// Полное наименование
        /// </summary>
        [CanBeNull] 
        public string FullName { get; init; }

        /// <summary>
        /// ИНН
        /// </summary>
        [CanBeNull] 
        public string Inn { get; init; }

        /// <summary>
        /// ОГРН
        /// </summary>
        [CanBeNull] 
        public string Ogrn { get; init; }
    }

    /// <summary>
    /// Информация о подписанте
    /// </summary>
    public PersonInfo Person { get; init; }

    /// <summary>
    /// Информация об организации
    /// </summary>
    public OrganizationInfo Organization { get; init; }

    /// <summary>
    /// Должность
    /// </summary>
    [CanBeNull]
    public string JobPosition { get; init; }

    /// <summary>
    /// Серийный номер
    /// </summary>
    [CanBeNull]
    public string SerialNumber { get; init; }

    /// <summary>
    /// Дата начала действия ключа проверки ЭП
    /// </summary>
    public DateTime ValidFromUtc { get; init; }

    /// <summary>
    /// Дата окончания действия ключа проверки ЭП
    /// </summary>
    public DateTime ValidToUtc { get; init; }

    /// <summary>
    /// Является ли подписантом физическим лицом
    /// </summary>
    public bool IsIndividual { get; init; }
}
