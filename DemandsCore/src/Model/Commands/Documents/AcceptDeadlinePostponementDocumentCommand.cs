/*
 * Holds only the decision's inputs: the implementation slot, its delegation and a comment; the
 * document type's action applies them.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The decision maker accepts a deadline postponement.</summary>
public class AcceptDeadlinePostponementDocumentCommand : DocumentCommand
{
    public ImplementationSlot ImplementationSlot { get; set; }

    public ImplementationDelegation ImplementationDelegation { get; set; }

    public string Comment { get; set; }
}
