using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// A machine-readable power of attorney: the granter (on behalf of his organisation) empowers the
/// proxy with the listed authorities from the issue date to the expiration date.
/// </summary>
public class Procuration : IEquatable<Procuration>
{
    public Guid Id { get; set; } = Guid.NewGuid();

    /// <summary>Registration number of the procuration (shared by all its granter/proxy pairs).</summary>
    public string Number { get; set; }

    /// <summary>Internal number given by the granting organisation.</summary>
    public string InternalNumber { get; set; }

    public DateTime IssueDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public DateTime? RevocationDate { get; set; }

    /// <summary>When the proxy switched the procuration off; null while it is on.</summary>
    public DateTime? DeactivationTime { get; set; }

    /// <summary>Stored file of the procuration itself (xml).</summary>
    public Guid? ProofFileId { get; set; }

    /// <summary>Stored file of the granter's signature of the procuration (sig).</summary>
    public Guid? GranterSignatureFileId { get; set; }

    public OrgUnit GranterOrganization { get; set; }
    public Employee Granter { get; set; }
    public Employee Proxy { get; set; }

    /// <summary>The signature certificate the procuration was registered with, when known.</summary>
    public EmployeeDigitalSignature DigitalSignature { get; set; }

    public List<ProcurationAuthority> Authorities { get; set; } = new();

    /// <summary>Employees given access to the procuration in addition to the default ones.</summary>
    public List<Employee> ManualAccessList { get; set; } = new();

    /// <summary>The expiration date has passed (the expiration day itself still counts as valid).</summary>
    public bool IsExpired => ExpirationDate.HasValue && ExpirationDate.Value.Date < SystemTime.Today;

    /// <summary>Switched on and not expired.</summary>
    public bool IsActive => DeactivationTime == null && !IsExpired;

    /// <summary>
    /// Employees who see the procuration without being listed: its granter and its proxy.
    /// </summary>
    public IReadOnlyList<Employee> GetDefaultAccessList()
        => new[] { Granter, Proxy }.Where(x => x != null).Distinct().ToList();

    public bool IsAccessibleByDefaultTo(Employee employee)
        => employee != null && GetDefaultAccessList().Contains(employee);

    public bool Equals(Procuration other) => other is not null && Id == other.Id;
    public override bool Equals(object obj) => Equals(obj as Procuration);
    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString() => $"№{Number} от {IssueDate:dd.MM.yyyy}: {Granter?.GetLastNameWithInitials()} -> {Proxy?.GetLastNameWithInitials()}";
}
