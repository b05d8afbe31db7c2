namespace Demands.Services.Templates;

public interface IWatermarkOverlayService
{
    /// <summary>A copy of the PDF with the watermark drawn across every page.</summary>
    Task<Stream> OverlayWatermarkAsync(Stream pdfStream, WatermarkText text, CancellationToken ct);
}
