using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Application.View.DTO.Diff;

/// <summary>
/// An attachment of a document compared with an earlier snapshot: added (no old value), removed
/// (no value) or kept under the same file name, changed or not.
/// </summary>
public class AttachmentDiffViewDTO : ViewDTO
{
	/// <summary>The attachment now; null when it was removed.</summary>
	public AttachmentViewDTO Value { get; set; }

	/// <summary>The attachment in the snapshot; null when it was added.</summary>
	public AttachmentViewDTO OldValue { get; set; }

	public bool IsAdded { get; set; }

	public bool IsRemoved { get; set; }

	/// <summary>A kept attachment whose content differs from the snapshot's.</summary>
	public bool IsChanged { get; set; }
}
