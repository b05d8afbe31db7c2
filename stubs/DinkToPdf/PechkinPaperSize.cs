// Stand-in for DinkToPdf.PechkinPaperSize: a paper size as wkhtmltopdf takes it, width and height
// with their unit ("210mm", "8.5in", "21cm"; a bare number is millimetres). A PaperKind converts to
// its size.
using System.Globalization;

namespace DinkToPdf;

public class PechkinPaperSize
{
    public string Width { get; }
    public string Height { get; }

    public PechkinPaperSize(string width, string height)
    {
        Width = width;
        Height = height;
    }

    public static implicit operator PechkinPaperSize(PaperKind paperKind) => paperKind switch
    {
        PaperKind.A5 => new PechkinPaperSize("148mm", "210mm"),
        PaperKind.Letter => new PechkinPaperSize("8.5in", "11in"),
        PaperKind.A4Plus => new PechkinPaperSize("210mm", "330mm"),
        _ => new PechkinPaperSize("210mm", "297mm")
    };

    /// <summary>Width and height in PDF points (1/72 inch).</summary>
    internal (double Width, double Height) ToPoints() => (ToPoints(Width), ToPoints(Height));

    private static double ToPoints(string value)
    {
        var text = (value ?? string.Empty).Trim().ToLowerInvariant();
        var (number, perUnit) = text switch
        {
            _ when text.EndsWith("mm") => (text[..^2], 72 / 25.4),
            _ when text.EndsWith("cm") => (text[..^2], 72 / 2.54),
            _ when text.EndsWith("in") => (text[..^2], 72d),
            _ => (text, 72 / 25.4)
        };
        return double.Parse(number.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) * perUnit;
    }
}
