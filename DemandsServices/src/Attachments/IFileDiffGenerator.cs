/*
 * Contract for building a PDF that shows differences between two file streams of the same
 * extension.
 */
using System.IO;
using System.Threading;

namespace Demands.Services.Attachments;

public interface IFileDiffGenerator
{
    string[] SupportedExtensions { get; }

    Task<Stream> GeneratePDFDiff(Stream originalFileStream, Stream changedFileStream, string filesExtension, string outputPdfFileName, CancellationToken ct = default);
}
