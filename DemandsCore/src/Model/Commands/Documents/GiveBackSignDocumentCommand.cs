using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>A delegate gives the decision of an approval slot back to the one who delegated it.</summary>
public class GiveBackSignDocumentCommand : DocumentCommand
{
    public string Comment { get; set; }

    public ApprovementSlot Slot { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public ApprovementDelegation ReturnedDelegation { get; set; }
}
