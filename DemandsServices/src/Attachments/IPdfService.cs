namespace Demands.Services.Attachments;

public interface IPdfService
{
    /// <summary>Writes the pages of the input PDFs, in order, into the output stream.</summary>
    Task ConcatenatePdfFiles(Stream[] inputStreams, Stream outputStream, CancellationToken ct = default);
}
