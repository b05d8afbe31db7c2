namespace Demands.Core.Model.Organization;

/// <summary>
/// A qualified signature certificate registered for an employee.
/// </summary>
public class EmployeeDigitalSignature : IEquatable<EmployeeDigitalSignature>
{
    public Guid Id { get; set; }

    /// <summary>Serial number of the certificate.</summary>
    public string SerialNumber { get; set; }

    public DateTime? ValidFromDate { get; set; }
    public DateTime? ValidToDate { get; set; }

    public DigitalSignatureCertificateOwner CertificateOwner { get; set; }

    /// <summary>The organisation the certificate was issued to; null for a personal certificate.</summary>
    public OrgUnit Organization { get; set; }

    /// <summary>The employee the certificate was issued to; null for an organisation certificate.</summary>
    public Employee Employee { get; set; }

    public bool Equals(EmployeeDigitalSignature other) => other is not null && Id == other.Id;
    public override bool Equals(object obj) => Equals(obj as EmployeeDigitalSignature);
    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString() => $"{SerialNumber} ({ValidFromDate:d} - {ValidToDate:d})";
}
