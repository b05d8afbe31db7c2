// Stand-in for Aspose.Pdf.Text: text appearance (font, size, style) and its measuring.
namespace Aspose.Pdf.Text;

[Flags]
public enum FontStyles
{
    Regular = 0,
    Bold = 1,
    Italic = 2
}

public sealed class Font
{
    public string FontName { get; }

    internal Font(string fontName)
    {
        FontName = fontName;
    }
}

public static class FontRepository
{
    public static Font FindFont(string fontName) => new(fontName);
}

public class TextState
{
    public float FontSize { get; set; } = 12;
    public FontStyles FontStyle { get; set; }
    public Font Font { get; set; }
    internal System.Drawing.Color ForegroundColor { get; set; } = System.Drawing.Color.Black;

    public TextState()
    {
    }

    public TextState(string fontFamily)
    {
        Font = FontRepository.FindFont(fontFamily);
    }

    /// <summary>Copies font, size, style and colour from the other state.</summary>
    public void ApplyChangesFrom(TextState other)
    {
        ArgumentNullException.ThrowIfNull(other);
        FontSize = other.FontSize;
        FontStyle = other.FontStyle;
        Font = other.Font;
        ForegroundColor = other.ForegroundColor;
    }

    /// <summary>Width of the text in points in this font and size.</summary>
    public double MeasureString(string text) => PdfDrawing.MeasureWidth(text ?? string.Empty, this);
}

public sealed class Position
{
    public double XIndent { get; }
    public double YIndent { get; }

    public Position(double xIndent, double yIndent)
    {
        XIndent = xIndent;
        YIndent = yIndent;
    }
}
