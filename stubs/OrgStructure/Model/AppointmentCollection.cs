// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class AppointmentCollection : EntityCollection<Appointment>
{
    internal AppointmentCollection(Organization organization) : base(organization)
    {
    }
}
