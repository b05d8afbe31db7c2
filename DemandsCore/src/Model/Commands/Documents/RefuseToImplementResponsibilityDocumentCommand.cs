using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>A delegate refuses his delegation of an implementation slot.</summary>
public class RefuseToImplementResponsibilityDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public ImplementationDelegation Delegation { get; set; }

    public string Comment { get; set; }
}
