using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sets a new deadline of an implementation slot or delegation.</summary>
public class SetDeadlineDocumentCommand : DocumentCommand
{
    public ImplementationSlot ImplementationSlot { get; set; }

    public ImplementationDelegation ImplementationDelegation { get; set; }

    public DateTime? NewDeadline { get; set; }
}
