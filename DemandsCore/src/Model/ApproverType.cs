namespace Demands.Core.Model;

/// <summary>What the id of a configured <see cref="Approver"/> points to.</summary>
public enum ApproverType
{
    Employee,
    OrgUnit,
    Appointment,
    StaffPosition,
    InnerChief,
}
