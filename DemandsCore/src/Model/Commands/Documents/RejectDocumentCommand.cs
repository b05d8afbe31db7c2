using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Rejects the document in an approval slot.</summary>
public class RejectDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public string Comment { get; set; }

    public ScratchList ScratchList { get; set; }
}
