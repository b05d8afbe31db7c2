using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Passes the decision of an approval slot up to a superior.</summary>
public class EscalateSignDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public Appointment Signer { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public ApprovementDelegation NewDelegation { get; set; }
}
