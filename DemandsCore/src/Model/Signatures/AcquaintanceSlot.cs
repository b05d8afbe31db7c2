using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>A request to the owner to read the document; signing it means "acquainted".</summary>
public class AcquaintanceSlot : SignatureSlot
{
    public AcquaintanceState AcquaintanceState { get; set; }

    /// <summary>Who sent the document for acquaintance.</summary>
    public Appointment Sender { get; set; }

    /// <summary>The approval slot from which the document was sent for acquaintance; null when sent otherwise.</summary>
    public ApprovementSlot ParentSlot { get; set; }

    /// <summary>The sender's comment to the reader.</summary>
    public string Comment { get; set; }

    /// <summary>An acquaintance starts when it is sent, which is when its slot is made.</summary>
    public DateTime? StartDate => CreateTime;

    public bool IsAcquainted() => AcquaintanceState == AcquaintanceState.Acquainted;
}
