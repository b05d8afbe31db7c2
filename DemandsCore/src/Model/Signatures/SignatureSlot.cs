using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// A place on a document for one appointment's signature: approval, acquaintance, implementation
/// and so on. The owner is whom the slot waits for; the signature, once there, says who actually
/// signed it, when and with which comment.
/// </summary>
public abstract class SignatureSlot : ISignatureSlot
{
    /// <summary>Well-known values of <see cref="Purpose"/>.</summary>
    public static class Purposes
    {
        public const string ReceiverApproving = "ReceiverApproving";
    }

    protected SignatureSlot()
    {
        Id = Guid.NewGuid();
        CreateTime = SystemTime.Now;
    }

    public Guid Id { get; set; }

    /// <summary>The appointment the slot is assigned to.</summary>
    public Appointment Owner { get; set; }

    /// <summary>The document holding the slot; set by the document, not stored with the slot.</summary>
    public Document Document { get; set; }

    /// <summary>What the slot is for (see <see cref="Purposes"/>); free text set by the document type.</summary>
    public string Purpose { get; set; }

    public Signature Signature { get; set; }

    public DateTime CreateTime { get; set; }

    public bool IsSigned() => Signature != null;

    /// <summary>The appointments taking part in the slot; the owner for a plain slot.</summary>
    public virtual IEnumerable<Appointment> GetMembers()
    {
        if (Owner != null)
            yield return Owner;
    }

    public bool HasMember(Appointment appointment) => appointment != null && GetMembers().Any(x => x.Id == appointment.Id);

    public override string ToString() => $"{GetType().Name} {Id} ({Owner})";
}
