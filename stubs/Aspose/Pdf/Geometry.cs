// Stand-in for Aspose.Pdf: geometry and layout values (points are 1/72 inch, origin bottom left).
namespace Aspose.Pdf;

public sealed class Rectangle
{
    public double LLX { get; }
    public double LLY { get; }
    public double URX { get; }
    public double URY { get; }
    public double Width => URX - LLX;
    public double Height => URY - LLY;

    public Rectangle(double llx, double lly, double urx, double ury)
    {
        LLX = llx;
        LLY = lly;
        URX = urx;
        URY = ury;
    }

    public Point Center() => new((LLX + URX) / 2, (LLY + URY) / 2);

    public override string ToString() => $"{LLX},{LLY},{URX},{URY}";
}

public sealed class Point
{
    public double X { get; }
    public double Y { get; }

    public Point(double x, double y)
    {
        X = x;
        Y = y;
    }
}

public class MarginInfo
{
    public double Left { get; set; }
    public double Bottom { get; set; }
    public double Right { get; set; }
    public double Top { get; set; }

    public MarginInfo()
    {
    }

    public MarginInfo(double left, double bottom, double right, double top)
    {
        Left = left;
        Bottom = bottom;
        Right = right;
        Top = top;
    }
}

/// <summary>Size and margins of a page; A4 portrait with 1 cm-ish margins unless set.</summary>
public class PageInfo
{
    public double Width { get; set; } = PageSize.A4.Width;
    public double Height { get; set; } = PageSize.A4.Height;
    public MarginInfo Margin { get; set; } = new(36, 36, 36, 36);
}

public sealed class PageSize
{
    public float Width { get; }
    public float Height { get; }

    private PageSize(float width, float height)
    {
        Width = width;
        Height = height;
    }

    public static PageSize A4 { get; } = new(595f, 842f);
}

public enum Rotation
{
    None,
    on90,
    on180,
    on270
}

/// <summary>
/// Aspose also has Justify and FullJustify; this stub has no justified alignment.
/// </summary>
public enum HorizontalAlignment
{
    None,
    Left,
    Center,
    Right
}

public enum VerticalAlignment
{
    None,
    Top,
    Center,
    Bottom
}

/// <summary>
/// Aspose offers many output formats; this stub has only Pdf, and Document.Save ignores the value.
/// </summary>
public enum SaveFormat
{
    Pdf
}

public enum PdfFormat
{
    PDF_A_1A
}

public enum ConvertErrorAction
{
    Delete
}

/// <summary>
/// Aspose also offers RC4 and 128-bit AES; this stub has only AESx256.
/// </summary>
public enum CryptoAlgorithm
{
    AESx256
}

/// <summary>What a reader of an encrypted document may do.</summary>
public sealed class DocumentPrivilege
{
    public bool AllowPrint { get; set; }
    public bool AllowCopy { get; set; }
    public bool AllowModifyContents { get; set; }
    public bool AllowModifyAnnotations { get; set; }
    public bool AllowFillIn { get; set; }
    public bool AllowScreenReaders { get; set; }
    public bool AllowAssembly { get; set; }
    public bool AllowDegradedPrinting { get; set; }

    public static DocumentPrivilege ForbidAll => new();
}
