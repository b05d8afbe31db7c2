using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Returns a delegation reported as done to work.</summary>
public class ReturnToWorkResponsibilityDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public ImplementationDelegation Delegation { get; set; }

    public string Comment { get; set; }
}
