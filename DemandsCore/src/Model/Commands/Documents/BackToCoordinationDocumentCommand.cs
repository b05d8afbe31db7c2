using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Returns the document from empowerment to coordination.</summary>
public class BackToCoordinationDocumentCommand : DocumentCommand
{
    public EmpowermentSlot Slot { get; set; }

    public string Comment { get; set; }
}
