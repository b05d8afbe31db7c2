using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// Access to a document given to an employee or an org unit by another employee, and why.
/// </summary>
public class DocumentAccessPermission
{
    public Employee Granter { get; set; }
    public Employee ReceiverEmployee { get; set; }
    public OrgUnit ReceiverOrgUnit { get; set; }
    public DocumentAccessObjective Objective { get; set; }
    public DateTime Date { get; set; }

    /// <summary>An employee when the permission names one, otherwise an org unit.</summary>
    public DocumentAccessPermissionReceiverType ReceiverType =>
        ReceiverEmployee != null ? DocumentAccessPermissionReceiverType.Employee : DocumentAccessPermissionReceiverType.OrgUnit;
}
