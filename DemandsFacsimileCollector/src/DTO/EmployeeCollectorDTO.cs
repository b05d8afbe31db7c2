namespace Demands.FacsimileCollector.DTO;

/// <summary>An employee as the facsimile collector lists him: whom a facsimile can be collected for.</summary>
public class EmployeeCollectorDTO
{
    public Guid Id { get; set; }

    /// <summary>"Last First Middle".</summary>
    public string FullName { get; set; }

    public string PostName { get; set; }

    public string OrgUnitName { get; set; }

    /// <summary>A facsimile is already stored for the employee.</summary>
    public bool HasFacsimile { get; set; }
}
