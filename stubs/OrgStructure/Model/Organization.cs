// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
using System.Collections.Concurrent;
using OrgStructure.Model.OrgGroups;
using OrgStructure.Search;

namespace OrgStructure.Model;

/// <summary>
/// One loaded state of the organisation: units, staff positions, people, appointments,
/// substitutions, procurations, relations, org groups and the work calendar, plus the views the
/// registered view builders made of it. A refresh makes a new instance.
/// </summary>
public class Organization
{
    internal readonly ConcurrentDictionary<string, object> ViewMap = new();

    internal Organization()
    {
        OrgUnits = new OrgUnitCollection(this);
        StaffPositions = new StaffPositionCollection(this);
        People = new PersonCollection(this);
        Appointments = new AppointmentCollection(this);
        Substitutions = new SubstitutionCollection(this);
        Procurations = new ProcurationCollection(this);
        OrgGroups = new OrgGroupCollection(this);
    }

    /// <summary>Views made by the view builders, by builder key.</summary>
    public IReadOnlyDictionary<string, object> Views => ViewMap;

    public OrgUnitCollection OrgUnits { get; }

    public StaffPositionCollection StaffPositions { get; }

    public PersonCollection People { get; }

    public AppointmentCollection Appointments { get; }

    public SubstitutionCollection Substitutions { get; }

    public ProcurationCollection Procurations { get; }

    public OrgGroupCollection OrgGroups { get; }

    public RelationTypeCollection RelationTypes { get; } = new();

    public RelationCollection Relations { get; } = new();

    public WorkCalendar WorkCalendar { get; internal set; } = new(new Dictionary<DateTime, SpecialDay>());

    internal OrganizationSearchView SearchView { get; set; }

    /// <summary>The appointment with the id, or null.</summary>
    public Appointment FindAppointment(Guid id) => Appointments.GetOrDefault(id);

    /// <summary>
    /// The search index over the organisation; throws when the API was started without
    /// <c>EnableSearchView</c>.
    /// </summary>
    public OrganizationSearchView GetSearchView() =>
        SearchView ?? throw new InvalidOperationException("The search view is not enabled (call EnableSearchView when starting OrgStructureApi)");
}
