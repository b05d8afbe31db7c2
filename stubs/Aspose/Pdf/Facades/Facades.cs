// Stand-in for Aspose.Pdf.Facades: whole-file operations (concatenating, stripping JavaScript,
// page sizes) and formatted stamp text, done with PDFsharp (MIT).
using Aspose.Pdf.Annotations;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf.Facades;

/// <summary>
/// Only five of the Aspose Facades styles are here; plain Helvetica, the oblique and italic faces,
/// Symbol and ZapfDingbats are absent from this stub.
/// </summary>
public enum FontStyle
{
    HelveticaBold,
    TimesRoman,
    TimesBold,
    Courier,
    CourierBold
}

public enum EncodingType
{
    Cp1251
}

public class FormattedText
{
    public string Text { get; }
    public System.Drawing.Color Color { get; }
    public FontStyle FontStyle { get; }
    public EncodingType Encoding { get; }
    public bool Embedded { get; }
    public float FontSize { get; }

    internal bool IsBold => FontStyle is FontStyle.HelveticaBold or FontStyle.TimesBold or FontStyle.CourierBold;

    /// <summary>
    /// These system family names are then mapped by the DejaVu resolver, with Times going to serif
    /// and everything else to sans. The Aspose styles name the PDF standard Helvetica, Times and
    /// Courier fonts, so Courier comes out proportional here.
    /// </summary>
    internal string FontName => FontStyle switch
    {
        FontStyle.TimesRoman or FontStyle.TimesBold => "Times New Roman",
        FontStyle.Courier or FontStyle.CourierBold => "Courier New",
        _ => "Arial"
    };

    public FormattedText(string text, System.Drawing.Color color, FontStyle fontStyle, EncodingType encoding, bool embedded, float fontSize)
    {
        Text = text ?? string.Empty;
        Color = color;
        FontStyle = fontStyle;
        Encoding = encoding;
        Embedded = embedded;
        FontSize = fontSize;
    }
}

public class PdfFileEditor
{
    /// <summary>Writes the pages of all inputs, in order, as one PDF.</summary>
    public bool Concatenate(Stream[] inputStreams, Stream outputStream)
    {
        ArgumentNullException.ThrowIfNull(inputStreams);
        using var result = new PdfDocument();
        foreach (var input in inputStreams)
        {
            if (input.CanSeek) input.Position = 0;
            using var source = PdfReader.Open(input, PdfDocumentOpenMode.Import);
            foreach (var page in source.Pages)
            {
                result.AddPage(page);
            }
        }

        if (result.PageCount == 0) result.AddPage();
        result.Save(outputStream, false);
        return true;
    }
}

/// <summary>
/// Removes JavaScript from a PDF: the document's JavaScript names, and every JavaScript action
/// (open action, additional actions of the document, pages and annotations, annotation actions).
/// </summary>
public class PdfJavaScriptStripper
{
    public bool Strip(Stream inputStream, Stream outputStream)
    {
        var start = inputStream.Position;
        using var document = new Document(inputStream);
        var stripped = document.JavaScript.Keys.Any() || document.OpenAction is JavascriptAction;
        foreach (var key in document.JavaScript.Keys) document.JavaScript.Remove(key);
        if (document.OpenAction is JavascriptAction) document.OpenAction = null;
        stripped |= StripAdditionalActions(document.Pdf.Internals.Catalog);
        foreach (var page in document.Pages)
        {
            stripped |= StripAdditionalActions(page.PdfPage);
            foreach (var annotation in page.Annotations) stripped |= StripAnnotation(annotation.Dictionary);
        }

        foreach (var field in document.Form.Fields)
        {
            stripped |= StripAnnotation(field.Dictionary);
            foreach (var widget in field) stripped |= StripAnnotation(widget.Dictionary);
        }

        // A file with no scripts is handed on as it came.
        if (!stripped)
        {
            inputStream.Position = start;
            inputStream.CopyTo(outputStream);
        }
        else
            document.Save(outputStream);
        return true;
    }

    private static bool StripAnnotation(PdfDictionary annotation)
    {
        var stripped = false;
        var actions = new PdfActionCollection(annotation);
        for (var i = 0; i < actions.Count; i++)
        {
            if (actions[i] is JavascriptAction)
            {
                actions.Delete(i);
                i--;
                stripped = true;
            }
        }

        return StripAdditionalActions(annotation) | stripped;
    }

    private static bool StripAdditionalActions(PdfDictionary owner)
    {
        var aa = PdfObjects.AdditionalActions(owner);
        if (aa == null) return false;
        var stripped = false;
        foreach (var key in aa.Elements.Keys.ToList())
        {
            if (PdfAction.From(PdfObjects.Dictionary(aa.Elements, key)) is JavascriptAction)
            {
                aa.Elements.Remove(key);
                stripped = true;
            }
        }

        return stripped;
    }
}

/// <summary>Facts about a PDF file; pages are numbered from 1.</summary>
public class PdfFileInfo
{
    private readonly List<(double Width, double Height)> _pages = new();

    public PdfFileInfo(Stream input)
    {
        ArgumentNullException.ThrowIfNull(input);
        if (input.CanSeek) input.Position = 0;
        using var buffer = new MemoryStream();
        input.CopyTo(buffer);
        buffer.Position = 0;
        using var pdf = PdfReader.Open(buffer, PdfDocumentOpenMode.Import);
        foreach (var page in pdf.Pages) _pages.Add((page.Width.Point, page.Height.Point));
    }

    public double GetPageWidth(int pageNumber) => _pages[pageNumber - 1].Width;

    public double GetPageHeight(int pageNumber) => _pages[pageNumber - 1].Height;
}
