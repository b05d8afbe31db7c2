namespace Demands.Core.Model;

/// <summary>
/// An approver configured for a document type: whom the id points to (see <see cref="Type"/>),
/// the place in the approval order, and whether the author may remove it or change its order.
/// An inner chief approver is found from the document itself.
/// </summary>
public class Approver
{
    public Guid? Id { get; set; }
    public ApproverType Type { get; set; }
    public int Order { get; set; }
    public bool IsReadOnly { get; set; }
    public bool IsOrderReadOnly { get; set; }
}
