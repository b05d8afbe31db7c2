using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Takes back a refusal to consider the document.</summary>
public class RevertRefuseToApproveDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public string Comment { get; set; }
}
