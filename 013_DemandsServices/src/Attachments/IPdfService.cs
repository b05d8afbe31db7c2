using Demands.Core.Model;

namespace Demands.Services.Attachments;

public interface IPdfService
{
    Task<int> GetPagesCount(Attachment attachment);

    /// <summary>Writes the pages of the input PDFs, in order, into the output stream.</summary>
    Task ConcatenatePdfFiles(Stream[] inputStreams, Stream outputStream, CancellationToken ct = default);

    /// <summary>One PDF made of the attachments converted to PDF, in order.</summary>
    Task<Stream> MergeAttachmentsAsync(IEnumerable<Attachment> attachments, CancellationToken ct = default);
}
