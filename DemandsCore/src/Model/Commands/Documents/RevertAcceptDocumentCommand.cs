using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Takes back an acceptance of an approval slot.</summary>
public class RevertAcceptDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public string Comment { get; set; }
}
