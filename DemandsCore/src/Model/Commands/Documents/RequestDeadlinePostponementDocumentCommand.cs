using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>An implementor asks to postpone the deadline.</summary>
public class RequestDeadlinePostponementDocumentCommand : DocumentCommand
{
    public ImplementationSlot ImplementationSlot { get; set; }

    public ImplementationDelegation ImplementationDelegation { get; set; }

    public DateTime? NewDeadline { get; set; }

    public string Comment { get; set; }
}
