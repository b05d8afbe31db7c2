namespace Demands.Core.Model.Organization;

/// <summary>
/// Coordinator of an org unit, with the extra rights the unit's head gave him.
/// </summary>
public class CoordinatorRelation : EmployeeOrgUnitRelation
{
    public bool AllowSignDocument { get; set; }
    public bool AllowWorkWithOutgoingDocument { get; set; }
}
