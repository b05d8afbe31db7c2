namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// What a component of an org group selects. The names are passed by name to the org structure.
/// </summary>
public enum OrgGroupComponentType
{
    OrgUnit,
    Employee,
    Appointment,

    /// <summary>Appointments selected by post properties (position, level, chief...): the same kind.</summary>
    Post = Appointment,

    /// <summary>Documents (access rules on documents).</summary>
    Document
}
