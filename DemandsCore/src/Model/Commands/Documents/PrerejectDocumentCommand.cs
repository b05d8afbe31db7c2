using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Pre-rejects in a pre-approval slot.</summary>
public class PrerejectDocumentCommand : DocumentCommand
{
    public ApprovementSlot ApprovementSlot { get; set; }

    public PreapprovementSlot PreapprovementSlot { get; set; }

    public string Comment { get; set; }
}
