using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The sender revokes an approval slot before it is signed.</summary>
public class RevokeSignDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ApprovementDelegation> RevokedDelegations { get; set; } = new();
}
