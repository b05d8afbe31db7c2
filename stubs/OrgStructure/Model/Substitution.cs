// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A person acting for the holder of an appointment over a period (both ends inclusive).
/// </summary>
public class Substitution : IOrgEntity
{
    internal Substitution(Organization organization, Guid id)
    {
        Organization = organization;
        Id = id;
    }

    public Guid Id { get; }

    public Organization Organization { get; }

    /// <summary>The appointment of the absent person.</summary>
    public Appointment Appointment { get; internal set; }

    /// <summary>The substitute.</summary>
    public Person Person { get; internal set; }

    public DateTime From { get; internal set; }

    public DateTime To { get; internal set; }

    public string Reason { get; internal set; }

    public string OrderNumber { get; internal set; }

    public Guid? CreatorPersonId { get; internal set; }

    /// <summary>Substitutions made together for one absence share a batch id.</summary>
    public Guid? BatchId { get; internal set; }

    public bool CanAccessSecurityClassificationDocuments { get; internal set; }

    /// <summary>Not yet over: it ends today or later.</summary>
    internal bool IsActual() => To.Date >= DateTime.Today;

    /// <summary>Covers today.</summary>
    internal bool IsCurrent() => From.Date <= DateTime.Today && IsActual();

    public override string ToString() => $"{Person} for {Appointment} {From:d}-{To:d}";
}
