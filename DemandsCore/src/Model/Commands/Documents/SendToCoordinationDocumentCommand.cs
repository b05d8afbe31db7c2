using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sends the document to a coordinator together with a correction list.</summary>
public class SendToCoordinationDocumentCommand : DocumentCommand
{
    public Appointment Coordinator { get; set; }

    public ScratchList ScratchList { get; set; }

    /// <summary>The empowerment slot made for the coordinator; filled when the command runs.</summary>
    public EmpowermentSlot NewSlot { get; set; }
}
