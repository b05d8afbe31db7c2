namespace Demands.Core.Model.Signatures;

/// <summary>
/// Anything a person signs on a document: a signature slot or a delegation inside a slot.
/// </summary>
public interface ISignatureSlot
{
}
