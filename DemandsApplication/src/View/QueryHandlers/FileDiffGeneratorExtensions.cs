using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Diff;
using Demands.Core.Model;
using Demands.Services.Attachments;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// Attachment diffs of the document diff view. The PDF of the changes of a kept file is made by
/// the generator on request; the view only says which files were added, removed or changed.
/// </summary>
internal static class FileDiffGeneratorExtensions
{
	public static AttachmentDiffViewDTO CreateRemovedAttachmentDiffDTO(this IFileDiffGenerator self, Attachment removed)
		=> new() { OldValue = removed.ToViewDTO(), IsRemoved = true };

	public static AttachmentDiffViewDTO CreateAddedAttachmentDiffDTO(this IFileDiffGenerator self, Attachment added)
		=> new() { Value = added.ToViewDTO(), IsAdded = true };

	/// <summary>A file kept under its name counts as changed unless it is the same file or has the same content hash.</summary>
	public static AttachmentDiffViewDTO CreateChangedAttachmentDiffDTO(this IFileDiffGenerator self, Attachment oldOne, Attachment newOne)
		=> new()
		{
			Value = newOne.ToViewDTO(),
			OldValue = oldOne.ToViewDTO(),
			IsChanged = oldOne.Id != newOne.Id && !oldOne.EqualsByHash(newOne)
		};
}
