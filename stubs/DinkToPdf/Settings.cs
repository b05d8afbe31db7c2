// Stand-in for DinkToPdf (the wkhtmltopdf wrapper): the document and its settings.
using DinkToPdf.Contracts;

namespace DinkToPdf;

public enum Orientation
{
    Landscape,
    Portrait
}

public enum Unit
{
    Inches,
    Millimeters,
    Centimeters
}

/// <summary>
/// Only four members here; DinkToPdf's PaperKind has many more, such as A3 and Legal.
/// </summary>
public enum PaperKind
{
    A4,
    A4Plus,
    A5,
    Letter
}

public class MarginSettings
{
    public double? Top { get; set; }
    public double? Bottom { get; set; }
    public double? Left { get; set; }
    public double? Right { get; set; }
    public Unit Unit { get; set; } = Unit.Millimeters;

    internal double ToPoints(double? value) => (value ?? 0) * Unit switch
    {
        Unit.Inches => 72,
        Unit.Centimeters => 72 / 2.54,
        _ => 72 / 25.4
    };
}

public class GlobalSettings
{
    public MarginSettings Margins { get; set; } = new();
    public Orientation? Orientation { get; set; }
    public string DocumentTitle { get; set; }
    public PechkinPaperSize PaperSize { get; set; } = PaperKind.A4;
    public int? ImageDPI { get; set; }
    public int? DPI { get; set; }
}

public class WebSettings
{
    public string DefaultEncoding { get; set; }
}

public class ObjectSettings
{
    public string HtmlContent { get; set; }
    public WebSettings WebSettings { get; set; } = new();
}

public class HtmlToPdfDocument : IDocument
{
    public GlobalSettings GlobalSettings { get; set; } = new();
    public List<ObjectSettings> Objects { get; } = new();
}
