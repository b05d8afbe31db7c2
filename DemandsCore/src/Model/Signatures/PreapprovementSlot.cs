namespace Demands.Core.Model.Signatures;

/// <summary>
/// A pre-approval asked by an approver before he decides. Pre-approvals of one approval slot may
/// nest: one pre-approver may ask another (<see cref="Parent"/>).
/// </summary>
public class PreapprovementSlot : SignatureSlot
{
    public PreapprovementState PreapprovementState { get; set; }

    /// <summary>The approval slot the pre-approval was asked for.</summary>
    public ApprovementSlot ApprovementSlot { get; set; }

    /// <summary>The pre-approval that asked for this one; null for one asked by the approver.</summary>
    public PreapprovementSlot Parent { get; set; }

    public DateTime? StartDate { get; set; }

    /// <summary>The approver's comment to the pre-approver.</summary>
    public string Comment { get; set; }
}
