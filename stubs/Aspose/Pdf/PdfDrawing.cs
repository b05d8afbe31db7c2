// Stand-in for Aspose.Pdf: drawing through PDFsharp (MIT): fonts (DejaVu, found on the machine),
// text measuring, stamps and laid-out paragraphs.
using Aspose.Pdf.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Aspose.Pdf;

internal static class PdfDrawing
{
    private static readonly object Sync = new();
    private static bool _fontsChecked;
    private static bool _fontsAvailable;

    /// <summary>False when no font files are found: then text is kept but not drawn.</summary>
    public static bool FontsAvailable
    {
        get
        {
            lock (Sync)
            {
                if (_fontsChecked) return _fontsAvailable;
                _fontsChecked = true;
                if (GlobalFontSettings.FontResolver == null && DejaVuFontResolver.Find() is { } resolver)
                {
                    GlobalFontSettings.FontResolver = resolver;
                }

                _fontsAvailable = GlobalFontSettings.FontResolver != null;
                return _fontsAvailable;
            }
        }
    }

    public static XFont Font(TextState state)
    {
        var style = XFontStyleEx.Regular;
        if (state.FontStyle.HasFlag(FontStyles.Bold)) style |= XFontStyleEx.Bold;
        if (state.FontStyle.HasFlag(FontStyles.Italic)) style |= XFontStyleEx.Italic;
        return new XFont(state.Font?.FontName ?? "Arial", Math.Max(1, state.FontSize), style);
    }

    /// <summary>Width in points; without fonts an average glyph of half the size is assumed.</summary>
    public static double MeasureWidth(string text, TextState state)
    {
        // Aspose measures with the real font, but without font files this stub guesses instead: 10
        // characters at 12 pt give 10 × 12 × 0.5 = 60 points.
        if (!FontsAvailable) return text.Length * state.FontSize * 0.5;
        using var gfx = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
        return gfx.MeasureString(text, Font(state)).Width;
    }

    public static XBrush Brush(System.Drawing.Color color, double opacity) =>
        new XSolidBrush(XColor.FromArgb((int)Math.Round(Math.Clamp(opacity, 0, 1) * color.A), color.R, color.G, color.B));

    /// <summary>Draws the stamp on the page, in PDF coordinates (origin bottom left).</summary>
    public static void DrawStamp(PdfPage pdfPage, Stamp stamp)
    {
        var pageWidth = pdfPage.Width.Point;
        var pageHeight = pdfPage.Height.Point;
        XSize size;
        XFont font = null;
        string text = null;
        switch (stamp)
        {
            case TextStamp textStamp:
                if (!FontsAvailable || string.IsNullOrEmpty(textStamp.Value)) return;
                text = textStamp.Value;
                font = Font(textStamp.TextState);
                size = new XSize(MeasureWidth(text, textStamp.TextState), textStamp.TextState.FontSize);
                break;
            case ImageStamp imageStamp:
                size = new XSize(stamp.Width, stamp.Height);
                if (size.Width <= 0 || size.Height <= 0)
                {
                    using var probe = XImage.FromStream(new MemoryStream(imageStamp.Image));
                    size = new XSize(probe.PointWidth, probe.PointHeight);
                }

                break;
            case PdfPageStamp pageStamp:
                size = new XSize(stamp.Width > 0 ? stamp.Width : pageStamp.Page.PageInfo.Width,
                    stamp.Height > 0 ? stamp.Height : pageStamp.Page.PageInfo.Height);
                break;
            default:
                return;
        }

        size = new XSize(size.Width * (stamp.Zoom > 0 ? stamp.Zoom : 1), size.Height * (stamp.Zoom > 0 ? stamp.Zoom : 1));
        var x = stamp.HorizontalAlignment switch
        {
            HorizontalAlignment.Left => stamp.LeftMargin,
            HorizontalAlignment.Center => (pageWidth - size.Width) / 2 + (stamp.LeftMargin - stamp.RightMargin) / 2,
            HorizontalAlignment.Right => pageWidth - size.Width - stamp.RightMargin,
            _ => stamp.XIndent
        };
        var y = stamp.VerticalAlignment switch
        {
            VerticalAlignment.Bottom => stamp.BottomMargin,
            VerticalAlignment.Center => (pageHeight - size.Height) / 2 + (stamp.BottomMargin - stamp.TopMargin) / 2,
            VerticalAlignment.Top => pageHeight - size.Height - stamp.TopMargin,
            _ => stamp.YIndent
        };

        using var gfx = XGraphics.FromPdfPage(pdfPage, stamp.Background ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append);
        // XGraphics works top-down; the stamp's box is given bottom-up.
        var top = pageHeight - y - size.Height;
        var centre = new XPoint(x + size.Width / 2, top + size.Height / 2);
        if (stamp.Degrees != 0) gfx.RotateAtTransform(-stamp.Degrees, centre);
        var box = new XRect(x, top, size.Width, size.Height);
        switch (stamp)
        {
            case TextStamp textStamp:
                gfx.DrawString(text, font, Brush(textStamp.TextState.ForegroundColor, stamp.Opacity), box, XStringFormats.Center);
                break;
            case ImageStamp imageStamp:
                using (var image = XImage.FromStream(new MemoryStream(imageStamp.Image)))
                {
                    gfx.DrawImage(image, box);
                }

                break;
            // A page loaded from SVG has HasContent false and is skipped, so stamping it draws
            // nothing here, while Aspose renders the drawing.
            case PdfPageStamp pageStamp when pageStamp.Page.HasContent:
                using (var form = XPdfForm.FromStream(new MemoryStream(pageStamp.Page.Owner.ToBytes())))
                {
                    form.PageNumber = pageStamp.Page.Number;
                    gfx.DrawImage(form, box);
                }

                break;
        }
    }

    /// <summary>
    /// Lays paragraphs out from the top margin down, one text line per fragment (wrapped to the
    /// width); when a page is full, <paramref name="nextPage"/> gives the page to go on with.
    /// The footer goes on the first page.
    /// </summary>
    public static void DrawParagraphs(PdfPage pdfPage, PageInfo info, Paragraphs paragraphs, HeaderFooter footer, Func<PdfPage> nextPage)
    {
        if (paragraphs.Count == 0 && footer == null) return;
        var margin = info.Margin ?? new MarginInfo();
        var page = pdfPage;
        var gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
        try
        {
            if (footer != null) DrawFooter(gfx, page, footer);
            var width = page.Width.Point - margin.Left - margin.Right;
            var bottom = page.Height.Point - margin.Bottom;
            var cursor = margin.Top;

            void Break()
            {
                gfx.Dispose();
                page = nextPage();
                gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
                cursor = margin.Top;
            }

            foreach (var paragraph in paragraphs)
            {
                switch (paragraph)
                {
                    case TextFragment fragment:
                        var lineHeight = fragment.TextState.FontSize * 1.2;
                        var lines = FontsAvailable && !string.IsNullOrEmpty(fragment.Text)
                            ? Wrap(gfx, fragment.Text, Font(fragment.TextState), width).ToList()
                            : new List<string> { string.Empty };
                        foreach (var line in lines)
                        {
                            if (cursor + lineHeight > bottom && cursor > margin.Top) Break();
                            if (line.Length > 0)
                            {
                                gfx.DrawString(line, Font(fragment.TextState), Brush(fragment.TextState.ForegroundColor, 1),
                                    new XRect(margin.Left, cursor, width, lineHeight), XStringFormats.TopLeft);
                            }

                            cursor += lineHeight;
                        }

                        break;
                    case Image image when image.ImageStream != null:
                        image.ImageStream.Position = 0;
                        using (var ximage = XImage.FromStream(image.ImageStream))
                        {
                            var height = bottom - margin.Top;
                            var w = image.FixWidth > 0 ? image.FixWidth : Math.Min(width, ximage.PointWidth);
                            var h = image.FixHeight > 0 ? image.FixHeight : ximage.PointHeight * w / ximage.PointWidth;
                            if (cursor + h > bottom && cursor > margin.Top) Break();
                            var left = image.HorizontalAlignment == HorizontalAlignment.Center ? margin.Left + (width - w) / 2 : margin.Left;
                            var top = image.VerticalAlignment == VerticalAlignment.Center && paragraphs.Count == 1
                                ? margin.Top + (height - h) / 2
                                : cursor;
                            gfx.DrawImage(ximage, left, top, w, h);
                            cursor = top + h;
                        }

                        break;
                }
            }
        }
        finally
        {
            gfx.Dispose();
        }
    }

    private static void DrawFooter(XGraphics gfx, PdfPage page, HeaderFooter footer)
    {
        if (!FontsAvailable) return;
        var footerMargin = footer.Margin ?? new MarginInfo();
        var lines = footer.Paragraphs.OfType<TextFragment>().ToList();
        var y = page.Height.Point - footerMargin.Bottom - lines.Sum(x => x.TextState.FontSize * 1.2) - 5;
        foreach (var line in lines.Where(x => !string.IsNullOrEmpty(x.Text)))
        {
            var lineHeight = line.TextState.FontSize * 1.2;
            gfx.DrawString(line.Text, Font(line.TextState), Brush(line.TextState.ForegroundColor, 1),
                new XRect(footerMargin.Left, y, page.Width.Point - footerMargin.Left - footerMargin.Right, lineHeight), XStringFormats.TopLeft);
            y += lineHeight;
        }
    }

    private static IEnumerable<string> Wrap(XGraphics gfx, string text, XFont font, double width)
    {
        var line = string.Empty;
        foreach (var word in text.Split(' '))
        {
            var candidate = line.Length == 0 ? word : line + " " + word;
            if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
            {
                yield return line;
                line = word;
            }
            else
            {
                line = candidate;
            }
        }

        yield return line;
    }
}

/// <summary>Every family maps to DejaVu Sans, or DejaVu Serif for Times; looked up in the usual font folders.</summary>
internal sealed class DejaVuFontResolver : IFontResolver
{
    private static readonly string[] Folders =
    {
        "/usr/share/fonts/truetype/dejavu", "/usr/share/fonts/dejavu", "/usr/share/fonts/TTF", "/usr/local/share/fonts"
    };

    private readonly string _folder;

    private DejaVuFontResolver(string folder)
    {
        _folder = folder;
    }

    public static DejaVuFontResolver Find() =>
        Folders.Where(x => File.Exists(Path.Combine(x, "DejaVuSans.ttf"))).Select(x => new DejaVuFontResolver(x)).FirstOrDefault();

    /// <summary>
    /// Every family becomes DejaVu: names containing Times or Serif give DejaVuSerif, and all
    /// others, Arial and Courier New too, give DejaVuSans. Aspose uses the font a TextState names
    /// instead. A missing bold or italic file falls back to regular DejaVuSans.
    /// </summary>
    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        var serif = familyName.Contains("Times", StringComparison.OrdinalIgnoreCase) || familyName.Contains("Serif", StringComparison.OrdinalIgnoreCase);
        var name = (serif ? "DejaVuSerif" : "DejaVuSans") + (isBold, isItalic) switch
        {
            (true, true) => serif ? "-BoldItalic" : "-BoldOblique",
            (true, false) => "-Bold",
            (false, true) => serif ? "-Italic" : "-Oblique",
            _ => string.Empty
        };
        if (!File.Exists(Path.Combine(_folder, name + ".ttf"))) name = "DejaVuSans";
        return new FontResolverInfo(name);
    }

    public byte[] GetFont(string faceName) => File.ReadAllBytes(Path.Combine(_folder, faceName + ".ttf"));
}
