using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// An entry of a document's approval list as the author fills it in: who approves, why, and in
/// which order. Read-only entries (and entries whose order is fixed) come from the document type.
/// </summary>
public class DocumentApprover
{
    public Appointment Appointment { get; set; }
    public string Purpose { get; set; }
    public int Order { get; set; }
    public bool IsReadOnly { get; set; }
    public bool IsOrderReadOnly { get; set; }
}
