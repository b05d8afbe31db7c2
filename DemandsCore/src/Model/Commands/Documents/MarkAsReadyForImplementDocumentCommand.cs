using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>A delegate reports his part of an implementation slot as done.</summary>
public class MarkAsReadyForImplementDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public ImplementationDelegation Delegation { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ImplementationDelegation> RemovedDelegations { get; set; } = new();
}
