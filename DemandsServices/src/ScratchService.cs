using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Services.Attachments;

namespace Demands.Services;

/// <summary>Draws scratches (handwritten marks from the tablet) over PDFs.</summary>
public class ScratchService
{
    private readonly IScratchOverlayService _scratchOverlayService;
    private readonly IFileDataService _fileDataService;
    private readonly IFileConverter _fileConverter;

    public ScratchService(IScratchOverlayService scratchOverlayService, IFileDataService fileDataService, IFileConverter fileConverter)
    {
        _scratchOverlayService = scratchOverlayService;
        _fileDataService = fileDataService;
        _fileConverter = fileConverter;
    }

    /// <summary>
    /// Extensions (lower case, with the dot) of attachments that can carry scratches: PDF and what
    /// can be shown as PDF.
    /// </summary>
    public List<string> GetSupportedAttachmentExtensions() =>
        _fileConverter.GetConvertibleExtensions()
            .Select(x => x.StartsWith('.') ? x.ToLowerInvariant() : "." + x.ToLowerInvariant())
            .Append(".pdf")
            .Distinct()
            .ToList();

    /// <summary>The PDF with each scratch drawn on it in turn; with no scratches the PDF as it is.</summary>
    public async Task<Stream> OverlayScratches(Task<Stream> pdf, IEnumerable<Scratch> scratches, CancellationToken ct)
    {
        var list = scratches?.Where(x => x.Attachment != null).ToList() ?? new List<Scratch>();
        var stream = await pdf;
        if (list.Count == 0)
            return stream;

        var target = await ReadAllBytes(stream, ct);
        foreach (var scratch in list)
        {
            var scratchFile = await _fileDataService.Download(scratch.Attachment.Id, ct)
                ?? throw new FileNotFoundException($"Файл замарки {scratch.Attachment.Id} не найден");
            var scratchBytes = await ReadAllBytes(scratchFile.FileStream, ct);
            await using var overlaid = await _scratchOverlayService.OverlayScratch(scratchBytes, target);
            target = await ReadAllBytes(overlaid, ct);
        }

        return new MemoryStream(target);
    }

    private static async Task<byte[]> ReadAllBytes(Stream stream, CancellationToken ct)
    {
        if (stream is MemoryStream memory)
            return memory.ToArray();
        using var buffer = new MemoryStream();
        if (stream.CanSeek)
            stream.Seek(0, SeekOrigin.Begin);
        await stream.CopyToAsync(buffer, ct);
        return buffer.ToArray();
    }
}
