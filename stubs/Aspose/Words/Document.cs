// Stand-in for Aspose.Words.Document: a Word document read from a .docx package (or from HTML or
// plain text), changed through its node tree and written back as .docx, HTML or PDF. Layout is not
// rebuilt: PDF output is the document's text, paragraph by paragraph (through the Aspose.Pdf
// stand-in); tracked deletions are shown as [-text-].
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Words.Comparing;
using Aspose.Words.Layout;

namespace Aspose.Words;

public class Document : CompositeNode
{
    private const string MainPart = "word/document.xml";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private readonly byte[] _package;
    private readonly XDocument _xml;

    internal List<string> FooterLines { get; } = new();

    public LayoutOptions LayoutOptions { get; } = new();

    public Document(string fileName) : this(File.ReadAllBytes(fileName))
    {
    }

    public Document(Stream stream) : this(ReadAll(stream))
    {
    }

    private Document(byte[] bytes) : this(Load(bytes, out var package), package)
    {
    }

    private Document(XDocument xml, byte[] package) : base(null, xml.Root!)
    {
        _xml = xml;
        _package = package;
    }

    public override NodeType NodeType => NodeType.Document;

    internal XElement BodyElement => _xml.Root!.Element(W + "body");

    internal override XElement Container => BodyElement;

    /// <summary>Field results are kept as the document holds them; this stand-in computes no fields.</summary>
    public void UpdateFields()
    {
    }

    /// <summary>Tracked changes become plain content: insertions kept, deletions dropped.</summary>
    public void AcceptAllRevisions()
    {
        var root = _xml.Root!;
        root.Descendants().Where(x => x.Name == W + "del" || x.Name == W + "moveFrom").ToList().ForEach(x => x.Remove());
        foreach (var wrapper in root.Descendants().Where(x => x.Name == W + "ins" || x.Name == W + "moveTo").ToList())
        {
            if (wrapper.Parent?.Name.LocalName == "rPr") wrapper.Remove();
            else wrapper.ReplaceWith(wrapper.Nodes());
        }

        root.Descendants().Where(x => x.Name.LocalName.EndsWith("PrChange") || x.Name.LocalName is "moveFromRangeStart" or "moveFromRangeEnd" or "moveToRangeStart" or "moveToRangeEnd")
            .ToList().ForEach(x => x.Remove());
    }

    /// <summary>
    /// Marks, as tracked changes by <paramref name="author"/>, how <paramref name="document"/>
    /// differs from this one, block by block (paragraphs and tables compared by their text).
    /// </summary>
    public void Compare(Document document, string author, DateTime dateTime, CompareOptions options)
    {
        ArgumentNullException.ThrowIfNull(document);
        var mine = Blocks(BodyElement).ToList();
        var theirs = Blocks(document.BodyElement).ToList();
        var a = mine.Select(TextOf).ToArray();
        var b = theirs.Select(TextOf).ToArray();
        var lcs = new int[a.Length + 1, b.Length + 1];
        for (var i = a.Length - 1; i >= 0; i--)
        for (var j = b.Length - 1; j >= 0; j--)
            lcs[i, j] = a[i] == b[j] ? lcs[i + 1, j + 1] + 1 : Math.Max(lcs[i + 1, j], lcs[i, j + 1]);

        var id = 1000;
        var date = (dateTime == default ? DateTime.Now : dateTime).ToString("s") + "Z";
        XElement last = null;
        int x = 0, y = 0;
        while (x < a.Length || y < b.Length)
        {
            // Blocks match only on their whole text, so a block with any change is marked deleted
            // and its new form inserted whole. Aspose.Words marks just the changed words inside a
            // paragraph.
            if (x < a.Length && y < b.Length && a[x] == b[y])
            {
                last = mine[x];
                x++;
                y++;
            }
            else if (y < b.Length && (x == a.Length || lcs[x, y + 1] >= lcs[x + 1, y]))
            {
                var inserted = new XElement(theirs[y]);
                Mark(inserted, "ins", author, date, ref id);
                if (last == null) BodyElement.AddFirst(inserted);
                else last.AddAfterSelf(inserted);
                last = inserted;
                y++;
            }
            else
            {
                Mark(mine[x], "del", author, date, ref id);
                last = mine[x];
                x++;
            }
        }
    }

    public void Save(Stream stream, SaveFormat saveFormat)
    {
        ArgumentNullException.ThrowIfNull(stream);
        switch (saveFormat)
        {
            case SaveFormat.Docx:
                WriteDocx(stream);
                break;
            case SaveFormat.Html:
                var html = Encoding.UTF8.GetBytes(ToHtml());
                stream.Write(html);
                break;
            case SaveFormat.Pdf:
                WritePdf(stream);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(saveFormat));
        }
    }

    public void Save(Stream stream, Saving.SaveOptions saveOptions) => Save(stream, saveOptions?.SaveFormat ?? SaveFormat.Docx);

    private static IEnumerable<XElement> Blocks(XElement body) =>
        body.Elements().Where(x => x.Name == W + "p" || x.Name == W + "tbl" || x.Name == W + "sdt");

    private static string TextOf(XElement element) =>
        string.Concat(element.Descendants().Where(x => x.Name == W + "t" || x.Name == W + "delText").Select(x => x.Value));

    private static void Mark(XElement block, string kind, string author, string date, ref int id)
    {
        foreach (var run in block.Descendants(W + "r").ToList())
        {
            if (kind == "del")
            {
                foreach (var t in run.Elements(W + "t").ToList()) t.Name = W + "delText";
            }

            var mark = new XElement(W + kind, new XAttribute(W + "id", id++), new XAttribute(W + "author", author ?? string.Empty), new XAttribute(W + "date", date));
            run.ReplaceWith(mark);
            mark.Add(run);
        }
    }

    /// <summary>Reads a .docx; anything else is read as HTML or plain text into a new document.</summary>
    private static XDocument Load(byte[] bytes, out byte[] package)
    {
        // Only a zip package starting with PK is read as .docx. Any other bytes, .doc and RTF
        // included, are taken as HTML or plain text, unlike Aspose.Words, which detects and reads
        // those formats.
        if (bytes.Length > 4 && bytes[0] == (byte)'P' && bytes[1] == (byte)'K')
        {
            using var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read);
            var entry = zip.GetEntry(MainPart) ?? throw new InvalidDataException("The package has no word/document.xml.");
            using var main = entry.Open();
            package = bytes;
            return XDocument.Load(main);
        }

        package = null;
        var text = Encoding.UTF8.GetString(bytes);
        var blocks = Regex.IsMatch(text, "<(html|body|p|div|table|br)[\\s>/]", RegexOptions.IgnoreCase) ? HtmlText.Paragraphs(text) : HtmlText.Lines(text);
        return new XDocument(new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
            new XElement(W + "body", blocks)));
    }

    internal static IEnumerable<XElement> HtmlParagraphs(string html) => HtmlText.Paragraphs(html);

    private void WriteDocx(Stream stream)
    {
        using var buffer = new MemoryStream();
        using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
        {
            var footer = FooterLines.Count > 0;
            if (_package != null)
            {
                using var source = new ZipArchive(new MemoryStream(_package), ZipArchiveMode.Read);
                foreach (var entry in source.Entries.Where(e => e.FullName != MainPart && !(footer && e.FullName is "[Content_Types].xml" or "word/_rels/document.xml.rels")))
                {
                    using var from = entry.Open();
                    using var to = zip.CreateEntry(entry.FullName).Open();
                    from.CopyTo(to);
                }

                if (footer)
                {
                    var types = XDocument.Load(source.GetEntry("[Content_Types].xml")!.Open());
                    var rels = source.GetEntry("word/_rels/document.xml.rels") is { } r ? XDocument.Load(r.Open()) : NewRelationships();
                    AddFooter(zip, types, rels);
                }
            }
            else
            {
                var types = XDocument.Parse("<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Write(zip, "_rels/.rels", XDocument.Parse("<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>"));
                if (footer) AddFooter(zip, types, NewRelationships());
                else Write(zip, "[Content_Types].xml", types);
            }

            Write(zip, MainPart, _xml);
        }

        buffer.Position = 0;
        buffer.CopyTo(stream);
    }

    private static XDocument NewRelationships() => XDocument.Parse("<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"/>");

    /// <summary>A new default footer part holding the footer lines, referenced from the last section.</summary>
    private void AddFooter(ZipArchive zip, XDocument types, XDocument rels)
    {
        XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
        XNamespace pr = "http://schemas.openxmlformats.org/package/2006/relationships";
        const string part = "footerStandIn1.xml";
        types.Root!.Add(new XElement(ct + "Override", new XAttribute("PartName", "/word/" + part),
            new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml")));
        const string relId = "rIdFooterStandIn1";
        rels.Root!.Add(new XElement(pr + "Relationship", new XAttribute("Id", relId),
            new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footer"), new XAttribute("Target", part)));
        var footer = new XElement(W + "ftr", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
            FooterLines.Select(x => new XElement(W + "p", new Run(null, x).Element)));
        var sectPr = BodyElement.Elements(W + "sectPr").LastOrDefault();
        if (sectPr == null)
        {
            sectPr = new XElement(W + "sectPr");
            BodyElement.Add(sectPr);
        }

        sectPr.Elements(W + "footerReference").Where(x => (string)x.Attribute(W + "type") == "default").Remove();
        sectPr.AddFirst(new XElement(W + "footerReference", new XAttribute(W + "type", "default"), new XAttribute(R + "id", relId)));
        Write(zip, "[Content_Types].xml", types);
        Write(zip, "word/_rels/document.xml.rels", rels);
        Write(zip, "word/" + part, new XDocument(footer));
    }

    private static void Write(ZipArchive zip, string name, XDocument xml)
    {
        using var to = zip.CreateEntry(name).Open();
        xml.Save(to);
    }

    /// <summary>Paragraphs as &lt;p&gt;, tables as &lt;table&gt;, tracked changes as &lt;ins&gt;/&lt;del&gt;.</summary>
    private string ToHtml()
    {
        var html = new StringBuilder("<html><head><meta charset='utf-8'></head><body>");
        foreach (var block in Blocks(BodyElement)) AppendHtml(html, block);
        if (FooterLines.Count > 0) html.Append("<footer>").Append(WebUtility.HtmlEncode(string.Join(" ", FooterLines))).Append("</footer>");
        return html.Append("</body></html>").ToString();
    }

    private static void AppendHtml(StringBuilder html, XElement block)
    {
        if (block.Name == W + "tbl")
        {
            html.Append("<table border='1'>");
            foreach (var row in block.Descendants(W + "tr"))
            {
                html.Append("<tr>");
                foreach (var cell in row.Descendants(W + "tc"))
                {
                    html.Append("<td>");
                    foreach (var p in cell.Descendants(W + "p")) AppendHtml(html, p);
                    html.Append("</td>");
                }

                html.Append("</tr>");
            }

            html.Append("</table>");
            return;
        }

        if (block.Name == W + "sdt")
        {
            foreach (var inner in block.Elements(W + "sdtContent").Elements()) AppendHtml(html, inner);
            return;
        }

        html.Append("<p>");
        foreach (var run in block.Descendants(W + "r"))
        {
            var text = WebUtility.HtmlEncode(new Run(null, run).Text);
            var kind = run.Parent?.Name.LocalName;
            html.Append(kind == "ins" ? $"<ins>{text}</ins>" : kind == "del" ? $"<del>{text}</del>" : text);
        }

        html.Append("</p>");
    }

    private void WritePdf(Stream stream)
    {
        using var pdf = new Aspose.Pdf.Document();
        var page = pdf.Pages.Add();
        foreach (var line in TextLines()) page.Paragraphs.Add(new Aspose.Pdf.Text.TextFragment(line));
        if (FooterLines.Count > 0)
        {
            page.Footer = new Aspose.Pdf.HeaderFooter { Margin = new Aspose.Pdf.MarginInfo(36, 10, 36, 0) };
            foreach (var line in FooterLines) page.Footer.Paragraphs.Add(new Aspose.Pdf.Text.TextFragment(line));
        }

        pdf.Save(stream);
    }

    private IEnumerable<string> TextLines()
    {
        var struck = LayoutOptions.RevisionOptions.DeletedTextEffect == RevisionTextEffect.StrikeThrough;
        foreach (var paragraph in BodyElement.Descendants(W + "p"))
        {
            if (paragraph.Ancestors(W + "p").Any()) continue;
            var text = new StringBuilder();
            foreach (var run in paragraph.Descendants(W + "r"))
            {
                var value = new Run(null, run).Text;
                text.Append(run.Parent?.Name.LocalName == "del" ? (struck ? $"[-{value}-]" : string.Empty) : value);
            }

            yield return text.ToString();
        }
    }

    private static byte[] ReadAll(Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        using var buffer = new MemoryStream();
        stream.CopyTo(buffer);
        return buffer.ToArray();
    }
}

/// <summary>HTML and plain text read into WordprocessingML paragraphs (text only, ins/del kept).</summary>
internal static class HtmlText
{
    private static readonly XNamespace W = Node.W;

    public static IEnumerable<XElement> Lines(string text) =>
        text.Replace("\r\n", "\n").Split('\n').Select(line => new XElement(W + "p", Run(line, null)));

    public static IEnumerable<XElement> Paragraphs(string html)
    {
        html = Regex.Replace(html, "<(head|style|script)[^>]*>.*?</\\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
        html = Regex.Replace(html, "</t[dh]>", " | ", RegexOptions.IgnoreCase);
        var blocks = Regex.Split(html, "<br\\s*/?>|</(p|div|tr|li|h[1-6]|table|ul|ol)>", RegexOptions.IgnoreCase);
        foreach (var block in blocks)
        {
            if (block == null || Regex.IsMatch(block, "^(p|div|tr|li|h[1-6]|table|ul|ol)$", RegexOptions.IgnoreCase)) continue;
            var paragraph = new XElement(W + "p");
            foreach (Match part in Regex.Matches(block, "<(ins|del)[^>]*>(.*?)</\\1>|([^<]+|<[^>]*>)", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                if (part.Groups[1].Success)
                {
                    paragraph.Add(Run(Strip(part.Groups[2].Value), part.Groups[1].Value.ToLowerInvariant()));
                }
                else if (!part.Value.StartsWith('<'))
                {
                    paragraph.Add(Run(WebUtility.HtmlDecode(part.Value), null));
                }
            }

            var text = string.Concat(paragraph.Descendants().Where(x => x.Name.LocalName is "t" or "delText").Select(x => x.Value));
            if (!string.IsNullOrWhiteSpace(text)) yield return paragraph;
        }
    }

    private static string Strip(string html) => WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));

    private static XElement Run(string text, string revision)
    {
        text = Regex.Replace(text, "\\s+", " ");
        var run = new XElement(W + "r", new XElement(W + (revision == "del" ? "delText" : "t"), new XAttribute(XNamespace.Xml + "space", "preserve"), text));
        return revision == null ? run : new XElement(W + revision, new XAttribute(W + "id", 0), new XAttribute(W + "author", " "), run);
    }
}
