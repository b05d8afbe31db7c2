using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Hands the decision of an approval slot on to another appointment.</summary>
public class DelegateSignDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public Appointment Signer { get; set; }

    public bool AllowDelegateOnBehalfOfGranter { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public ApprovementDelegation NewDelegation { get; set; }
}
