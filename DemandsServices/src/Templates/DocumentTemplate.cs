using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>
/// Base of the printed forms of one document model class; a document type part resolves the
/// form of each document.
/// </summary>
public abstract class DocumentTemplate<TDocument> : IDocumentTemplate where TDocument : Document
{
    protected DocumentTemplate(TDocument document)
    {
        Document = document ?? throw new ArgumentNullException(nameof(document));
    }

    public abstract string Name { get; }

    public TDocument Document { get; }

    Document IDocumentTemplate.Document => Document;

    public IReadOnlyCollection<Attachment> Attachments { get; set; } = new List<Attachment>();

    public virtual bool AddDocumentFooterToAttachments => false;

    public virtual bool ConvertToPdfA => false;

    public Guid? DocumentScanAttachmentId { get; set; }

    public bool AddAcquaintance { get; set; }

    public bool AddImplementation { get; set; }

    public bool AddOutgoingCorrespondenceApprovementList { get; set; }
}
