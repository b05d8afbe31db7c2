using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>A coordinator finishes the coordination he was asked for (signs his empowerment slot).</summary>
public class FinishCoordinationDocumentCommand : DocumentCommand
{
    public EmpowermentSlot Slot { get; set; }

    public string Comment { get; set; }
}
