using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The user makes himself an implementor of the document.</summary>
public class SetOneselfImplementorDocumentCommand : DocumentCommand
{
    public string Comment { get; set; }

    public DateTime? Deadline { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public ImplementationSlot NewImplementationSlot { get; set; }

    public List<ImplementationSlot> StartedImplementationSlots { get; set; } = new();
}
