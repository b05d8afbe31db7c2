// Stand-in for DinkToPdf's converters. wkhtmltopdf is not run: the HTML's text is written as a
// PDF (blocks as lines, tables as "a | b" rows) on pages of the asked size, orientation and
// margins, through the Aspose.Pdf stand-in in this assembly. Styles and images are not rendered.
using System.Net;
using System.Text.RegularExpressions;
using DinkToPdf.Contracts;

namespace DinkToPdf;

public class PdfTools : ITools
{
}

public class BasicConverter : IConverter
{
    /// <summary>The tools are wkhtmltopdf's native library, which this stand-in does not use.</summary>
    public BasicConverter(ITools tools)
    {
    }

    public virtual byte[] Convert(IDocument document)
    {
        if (document is not HtmlToPdfDocument html) throw new ArgumentException("Only HtmlToPdfDocument is converted.", nameof(document));
        var settings = html.GlobalSettings ?? new GlobalSettings();
        var (width, height) = (settings.PaperSize ?? PaperKind.A4).ToPoints();
        if (settings.Orientation == Orientation.Landscape) (width, height) = (height, width);
        var margins = settings.Margins ?? new MarginSettings();

        using var pdf = new Aspose.Pdf.Document();
        pdf.PageInfo.Width = width;
        pdf.PageInfo.Height = height;
        pdf.PageInfo.Margin = new Aspose.Pdf.MarginInfo(margins.ToPoints(margins.Left), margins.ToPoints(margins.Bottom),
            margins.ToPoints(margins.Right), margins.ToPoints(margins.Top));
        foreach (var item in html.Objects)
        {
            var page = pdf.Pages.Add();
            foreach (var line in TextLines(item.HtmlContent ?? string.Empty))
            {
                page.Paragraphs.Add(new Aspose.Pdf.Text.TextFragment(line));
            }
        }

        if (pdf.Pages.Count == 0) pdf.Pages.Add();
        using var output = new MemoryStream();
        pdf.Save(output);
        return output.ToArray();
    }

    private static IEnumerable<string> TextLines(string html)
    {
        html = Regex.Replace(html, "<(head|style|script)[^>]*>.*?</\\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
        html = Regex.Replace(html, "</t[dh]>", " | ", RegexOptions.IgnoreCase);
        html = Regex.Replace(html, "<br\\s*/?>|</(p|div|tr|li|h[1-6]|table|ul|ol)>", "\n", RegexOptions.IgnoreCase);
        var text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
        return text.Split('\n')
            .Select(x => Regex.Replace(x, "[ \\t\\r]+", " ").Trim().TrimEnd('|').Trim())
            .Where(x => x.Length > 0);
    }
}

/// <summary>Converts one document at a time, as wkhtmltopdf allows.</summary>
public class SynchronizedConverter : BasicConverter
{
    private readonly object _sync = new();

    public SynchronizedConverter(ITools tools) : base(tools)
    {
    }

    public override byte[] Convert(IDocument document)
    {
        lock (_sync)
        {
            return base.Convert(document);
        }
    }
}
