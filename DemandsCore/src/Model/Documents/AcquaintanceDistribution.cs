using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>Whom a document is to be brought to the attention of: appointments and whole org units.</summary>
public class AcquaintanceDistribution
{
    public List<Appointment> Appointments { get; set; } = new();

    public List<OrgUnit> OrgUnits { get; set; } = new();
}
