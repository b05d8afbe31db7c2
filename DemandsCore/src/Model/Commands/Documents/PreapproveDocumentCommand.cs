/*
 * Names the pre-approval slot being signed, the approval slot it concerns and a comment.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Pre-approves in a pre-approval slot.</summary>
public class PreapproveDocumentCommand : DocumentCommand
{
    public ApprovementSlot ApprovementSlot { get; set; }

    public PreapprovementSlot PreapprovementSlot { get; set; }

    public string Comment { get; set; }
}
