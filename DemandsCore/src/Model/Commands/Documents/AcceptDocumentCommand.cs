using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Signs (accepts) an approval slot; may carry a digital signature and a procuration.</summary>
public class AcceptDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public string Comment { get; set; }

    public Procuration Procuration { get; set; }

    public ScratchList ScratchList { get; set; }

    public string DigitalSerialNumber { get; set; }

    public string DigitalSignature { get; set; }

    public Guid? DigitallySignedFileId { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ApprovementSlot> StartedApprovementSlots { get; set; } = new();

    public List<ImplementationSlot> StartedImplementationSlots { get; set; } = new();
}
