using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The user takes a delegation of an implementation slot for himself.</summary>
public class SetOneselfResponsibleDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public ImplementationDelegation GranterDelegation { get; set; }

    public string Comment { get; set; }

    public DateTime? Deadline { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public ImplementationDelegation NewDelegation { get; set; }
}
