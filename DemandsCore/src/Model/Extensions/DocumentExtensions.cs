using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Extensions;

/// <summary>
/// Queries over a document's parts that several views and services share.
/// </summary>
public static class DocumentExtensions
{
    /// <summary>
    /// Marks drawn on the document itself, from every published scratch list, in list order.
    /// Unpublished (draft) lists are left out.
    /// </summary>
    public static List<Scratch> GetDocumentPublishedScratches(this Document self) =>
        self.Scratches
            .Where(x => x.IsPublished)
            .SelectMany(x => x.GetDocumentScratches())
            .ToList();

    /// <summary>
    /// Marks drawn on the given attachment, from every published scratch list, in list order.
    /// </summary>
    public static List<Scratch> GetAttachmentPublishedScratches(this Document self, Guid attachmentId) =>
        self.Scratches
            .Where(x => x.IsPublished)
            .SelectMany(x => x.GetAttachmentScratches(attachmentId))
            .ToList();
}
