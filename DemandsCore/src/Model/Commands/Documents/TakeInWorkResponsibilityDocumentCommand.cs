using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>A delegate takes his delegation of an implementation slot in work.</summary>
public class TakeInWorkResponsibilityDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public ImplementationDelegation Delegation { get; set; }
}
