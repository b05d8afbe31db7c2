namespace Demands.Core.Model.Organization;

/// <summary>
/// An employee assisting the holder of an appointment (works with documents on his behalf).
/// </summary>
public class AssistanceRelation : OrgRelation<Employee, Appointment>
{
    public Employee Assistant
    {
        get => Principle;
        set => Principle = value;
    }

    public Appointment Appointment
    {
        get => Dependent;
        set => Dependent = value;
    }

    /// <summary>The org unit of the assisted appointment.</summary>
    public OrgUnit OrgUnit => Appointment?.OrgUnit;

    /// <summary>The assistant may see documents with a security classification.</summary>
    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
