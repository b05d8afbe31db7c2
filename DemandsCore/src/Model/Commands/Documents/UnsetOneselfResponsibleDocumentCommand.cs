using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The user gives up a delegation he took for himself.</summary>
public class UnsetOneselfResponsibleDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public ImplementationDelegation GranterDelegation { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ImplementationDelegation> RemovedDelegations { get; set; } = new();
}
