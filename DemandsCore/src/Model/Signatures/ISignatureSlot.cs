namespace Demands.Core.Model.Signatures;

/// <summary>
/// Anything a person signs on a document: a signature slot or a delegation inside a slot.
/// </summary>
public interface ISignatureSlot
{
    Guid Id { get; }

    /// <summary>Null until the slot is signed (or rejected, which is also recorded as a signature).</summary>
    Signature Signature { get; }
}
