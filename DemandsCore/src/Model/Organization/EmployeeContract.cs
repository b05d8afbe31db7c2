namespace Demands.Core.Model.Organization;

/// <summary>
/// A labour contract of an employee, known to outer systems by its external id.
/// </summary>
public class EmployeeContract
{
    public Guid Id { get; set; }

    /// <summary>Identifier of the contract in the personnel system.</summary>
    public string ExternalId { get; set; }

    public Employee Employee { get; set; }

    public override string ToString() => ExternalId;
}
