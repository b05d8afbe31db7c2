using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Contractors;

/// <summary>
/// An outside organization a document is sent to or comes from, as the contractor catalogue (MDM)
/// keeps it. <see cref="Id"/> is the id of this version of the record, <see cref="ModelId"/> the
/// id of the catalogue record over all its versions.
/// </summary>
public class Contractor : ICatalogModel
{
    public Contractor()
    {
    }

    public Contractor(Guid id)
    {
        Id = id;
    }

    public Guid Id { get; set; }

    public Guid? ModelId { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    /// <summary>ИНН: 10 digits for an organization, 12 for a person.</summary>
    public string TaxpayerIdentificationNumber { get; set; }

    /// <summary>КПП: 9 characters.</summary>
    public string TaxRegistrationReasonCode { get; set; }

    /// <summary>ОГРН (13 digits) or ОГРНИП (15 digits).</summary>
    public string PrimaryStateRegistrationNumber { get; set; }

    public ContractorAddress Address { get; set; } = new();

    public List<ContractorContact> Contacts { get; set; } = new();

    public List<ContractorRepresentative> Representatives { get; set; } = new();

    public List<ContractorBankAccount> BankAccounts { get; set; } = new();

    /// <summary>
    /// Checks the record before it is saved: a name is required; the registration codes, when
    /// given, must have their lengths (ИНН 10 or 12 digits, КПП 9 characters, ОГРН 13 or 15
    /// digits). Throws <see cref="ValidationException"/> naming the first wrong value.
    /// </summary>
    public void Validate()
    {
        if (string.IsNullOrWhiteSpace(Name))
            throw new ValidationException("Не указано наименование контрагента");
        if (!IsEmptyOrDigits(TaxpayerIdentificationNumber, 10, 12))
            throw new ValidationException($"Неверный ИНН контрагента: {TaxpayerIdentificationNumber}");
        if (!string.IsNullOrWhiteSpace(TaxRegistrationReasonCode) && TaxRegistrationReasonCode.Trim().Length != 9)
            throw new ValidationException($"Неверный КПП контрагента: {TaxRegistrationReasonCode}");
        if (!IsEmptyOrDigits(PrimaryStateRegistrationNumber, 13, 15))
            throw new ValidationException($"Неверный ОГРН контрагента: {PrimaryStateRegistrationNumber}");
    }

    private static bool IsEmptyOrDigits(string value, params int[] lengths)
    {
        if (string.IsNullOrWhiteSpace(value))
            return true;
        var trimmed = value.Trim();
        return trimmed.All(char.IsDigit) && lengths.Contains(trimmed.Length);
    }

    public override string ToString() => ShortName ?? Name;
}
