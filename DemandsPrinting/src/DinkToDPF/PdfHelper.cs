namespace Demands.Printing.DinkToDPF;

public static class PdfHelper
{
    /// <summary>
    /// The PDF without its document information (title, author, producer, dates) and XMP metadata,
    /// as a new stream positioned at its start.
    /// </summary>
    public static Stream ClearMetadata(byte[] pdf)
    {
        using var document = new Aspose.Pdf.Document(new MemoryStream(pdf));
        document.Info.Clear();
        document.RemoveMetadata();

        var result = new MemoryStream();
        document.Save(result);
        result.Position = 0;
        return result;
    }
}
