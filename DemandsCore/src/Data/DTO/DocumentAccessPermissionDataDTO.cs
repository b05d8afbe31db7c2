using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

/// <summary>
/// Access to a document granted by an employee to an employee or an org unit.
/// </summary>
public class DocumentAccessPermissionDataDTO : DataDTO
{
    public Guid GranterEmployeeId { get; set; }
    public Guid? ReceiverEmployeeId { get; set; }
    public Guid? ReceiverOrgUnitId { get; set; }
    public DocumentAccessObjective Objective { get; set; }
    public DateTime Date { get; set; }
}
