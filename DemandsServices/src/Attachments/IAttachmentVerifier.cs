using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Attachments;

/// <summary>Makes verified copies: PDFs stamped with the document's signatures.</summary>
public interface IAttachmentVerifier
{
    Task<Stream> GetVerifiedPDF(Document document, Attachment attachment, Stream pdfStream, bool addConfidenceSheet);

    Task<Stream> GetVerifiedPDF(Document document, Stream pdfStream);
}
