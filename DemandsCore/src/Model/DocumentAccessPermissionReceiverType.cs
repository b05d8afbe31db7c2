namespace Demands.Core.Model;

/// <summary>Who a document access permission is given to.</summary>
public enum DocumentAccessPermissionReceiverType
{
    Employee,
    OrgUnit
}
