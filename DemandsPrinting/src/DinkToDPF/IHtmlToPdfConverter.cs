namespace Demands.Printing.DinkToDPF;

/// <summary>Lays out an HTML page as a PDF.</summary>
public interface IHtmlToPdfConverter
{
    /// <summary>A new stream, positioned at its start, that the caller owns.</summary>
    Stream ConvertToPDF(string htmlContent, PdfRenderOptions options);
}
