// Stand-in for Aspose.Pdf: stamps, drawn over a page when added to it. A stamp is placed by its
// XIndent/YIndent (from the bottom left) or, when its alignment is set, aligned within the page
// less the margins; it can be rotated, zoomed and made transparent.
using Aspose.Pdf.Facades;
using Aspose.Pdf.Text;

namespace Aspose.Pdf;

public abstract class Stamp
{
    public double XIndent { get; set; }
    public double YIndent { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public Rotation Rotate { get; set; }
    public double RotateAngle { get; set; }
    public HorizontalAlignment HorizontalAlignment { get; set; }
    public VerticalAlignment VerticalAlignment { get; set; }
    public double Opacity { get; set; } = 1;
    public double Zoom { get; set; } = 1;
    public double TopMargin { get; set; }
    public double BottomMargin { get; set; }
    public double LeftMargin { get; set; }
    public double RightMargin { get; set; }
    public bool Background { get; set; }

    /// <summary>Rotation in degrees, counter-clockwise: the angle if set, else the quarter turns.</summary>
    internal double Degrees => RotateAngle != 0 ? RotateAngle : Rotate switch
    {
        Rotation.on90 => 90,
        Rotation.on180 => 180,
        Rotation.on270 => 270,
        _ => 0
    };
}

public class TextStamp : Stamp
{
    public string Value { get; set; }
    public TextState TextState { get; } = new();
    public HorizontalAlignment TextAlignment { get; set; }
    public bool Draw { get; set; }
    public bool TreatYIndentAsBaseLine { get; set; }
    public double OutlineOpacity { get; set; } = 1;

    public TextStamp(string value)
    {
        Value = value ?? string.Empty;
    }

    public TextStamp(FormattedText formattedText)
    {
        ArgumentNullException.ThrowIfNull(formattedText);
        Value = formattedText.Text;
        TextState.FontSize = formattedText.FontSize;
        TextState.ForegroundColor = formattedText.Color;
        TextState.FontStyle = formattedText.IsBold ? FontStyles.Bold : FontStyles.Regular;
        TextState.Font = FontRepository.FindFont(formattedText.FontName);
    }
}

public class ImageStamp : Stamp
{
    internal byte[] Image { get; }

    public ImageStamp(Stream image)
    {
        ArgumentNullException.ThrowIfNull(image);
        using var buffer = new MemoryStream();
        image.CopyTo(buffer);
        Image = buffer.ToArray();
    }
}

/// <summary>Another document's page drawn as a stamp (scaled into Width x Height when set).</summary>
public class PdfPageStamp : Stamp
{
    internal Page Page { get; }

    public PdfPageStamp(Page page)
    {
        Page = page ?? throw new ArgumentNullException(nameof(page));
    }
}
