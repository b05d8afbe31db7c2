// Stand-in for Aspose.Cells: a workbook read from .xlsx (cell text of each sheet) or from an HTML
// table, written as .xlsx (text cells) or as PDF (each row a line "a | b | c", through the
// Aspose.Pdf stand-in). Formulas, formats and layout are not rebuilt.
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Cells.Tables;

namespace Aspose.Cells;

/// <summary>
/// Only these two formats exist in this stub, while the SaveFormat of Aspose.Cells has many more,
/// such as Csv and Html.
/// </summary>
public enum SaveFormat
{
    Xlsx,
    Pdf
}

public class HtmlLoadOptions
{
}

public class PdfSaveOptions
{
    /// <summary>
    /// Save keeps both flags but ignores them, so a sheet is laid out the same way whichever is
    /// set; Aspose.Cells uses them to fit the sheet onto one page.
    /// </summary>
    public bool AllColumnsInOnePagePerSheet { get; set; }
    public bool OnePagePerSheet { get; set; }
}

public class Workbook : IDisposable
{
    private static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly XNamespace P = "http://schemas.openxmlformats.org/package/2006/relationships";

    public WorksheetCollection Worksheets { get; } = new();

    /// <summary>
    /// This stub reads only the .xlsx zip package, so a stream in any other format fails in
    /// ZipArchive; Aspose.Cells detects the format itself.
    /// </summary>
    public Workbook(Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        using var zip = new ZipArchive(stream, ZipArchiveMode.Read, true);
        var shared = zip.GetEntry("xl/sharedStrings.xml") is { } ss
            ? XDocument.Load(ss.Open()).Root!.Elements(S + "si").Select(x => string.Concat(x.Descendants(S + "t").Select(t => t.Value))).ToList()
            : new List<string>();
        var workbook = XDocument.Load(zip.GetEntry("xl/workbook.xml")!.Open());
        var rels = zip.GetEntry("xl/_rels/workbook.xml.rels") is { } r
            ? XDocument.Load(r.Open()).Root!.Elements(P + "Relationship").ToDictionary(x => (string)x.Attribute("Id"), x => (string)x.Attribute("Target"))
            : new Dictionary<string, string>();
        foreach (var sheet in workbook.Root!.Element(S + "sheets")?.Elements(S + "sheet") ?? Enumerable.Empty<XElement>())
        {
            var target = rels.GetValueOrDefault((string)sheet.Attribute(R + "id") ?? string.Empty) ?? string.Empty;
            var path = target.StartsWith('/') ? target.TrimStart('/') : "xl/" + target;
            var worksheet = new Worksheet((string)sheet.Attribute("name"));
            if (zip.GetEntry(path) is { } entry)
            {
                var xml = XDocument.Load(entry.Open());
                foreach (var row in xml.Descendants(S + "row"))
                {
                    worksheet.Rows.Add(row.Elements(S + "c").Select(c => (string)c.Attribute("t") switch
                    {
                        "s" => shared.ElementAtOrDefault(int.TryParse((string)c.Element(S + "v"), out var i) ? i : -1) ?? string.Empty,
                        "inlineStr" => string.Concat(c.Descendants(S + "t").Select(t => t.Value)),
                        _ => (string)c.Element(S + "v") ?? string.Empty
                    }).ToList());
                }

                worksheet.HorizontalPageBreaks.Count = xml.Descendants(S + "rowBreaks").Elements(S + "brk").Count();
                // Each table part gives one ListObject with the default style, and the stub reads
                // neither the table's range nor its style from the file, unlike Aspose.Cells.
                worksheet.ListObjects.AddRange(xml.Descendants(S + "tablePart").Select(_ => new ListObject()));
            }

            Worksheets.Add(worksheet);
        }
    }

    /// <summary>Every HTML table row becomes a row of one sheet; text outside tables becomes one-cell rows.</summary>
    public Workbook(Stream stream, HtmlLoadOptions options)
    {
        ArgumentNullException.ThrowIfNull(stream);
        var html = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
        html = Regex.Replace(html, "<(head|style|script)[^>]*>.*?</\\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
        var sheet = new Worksheet("Sheet1");
        foreach (Match row in Regex.Matches(html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            sheet.Rows.Add(Regex.Matches(row.Groups[1].Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(x => Text(x.Groups[1].Value)).ToList());
        }

        if (sheet.Rows.Count == 0)
        {
            foreach (var line in Text(Regex.Replace(html, "<br\\s*/?>|</(p|div|li|h[1-6])>", "\n", RegexOptions.IgnoreCase)).Split('\n'))
            {
                if (!string.IsNullOrWhiteSpace(line)) sheet.Rows.Add(new List<string> { line.Trim() });
            }
        }

        Worksheets.Add(sheet);
    }

    public void Save(Stream stream, SaveFormat saveFormat)
    {
        if (saveFormat == SaveFormat.Pdf) Save(stream, new PdfSaveOptions());
        else WriteXlsx(stream);
    }

    /// <summary>One page (with continuation pages when long) per sheet, the sheet's footer under it.</summary>
    public void Save(Stream stream, PdfSaveOptions options)
    {
        using var pdf = new Aspose.Pdf.Document();
        foreach (var sheet in Worksheets)
        {
            var page = pdf.Pages.Add();
            foreach (var row in sheet.Rows) page.Paragraphs.Add(new Aspose.Pdf.Text.TextFragment(string.Join(" | ", row)));
            if (sheet.PageSetup.FooterText is { Length: > 0 } footer)
            {
                page.Footer = new Aspose.Pdf.HeaderFooter { Margin = new Aspose.Pdf.MarginInfo(36, sheet.PageSetup.FooterMargin * 72, 36, 0) };
                page.Footer.Paragraphs.Add(new Aspose.Pdf.Text.TextFragment(footer));
            }
        }

        if (pdf.Pages.Count == 0) pdf.Pages.Add();
        pdf.Save(stream);
    }

    /// <summary>
    /// Does nothing in this stub, whereas the Workbook of Aspose.Cells releases its resources here.
    /// </summary>
    public void Dispose()
    {
    }

    private static string Text(string html) => WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty)).Trim();

    private void WriteXlsx(Stream stream)
    {
        using var buffer = new MemoryStream();
        using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
        {
            var sheets = Worksheets.ToList();
            Write(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                string.Concat(sheets.Select((_, i) => $"<Override PartName=\"/xl/worksheets/sheet{i + 1}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>")) +
                "</Types>");
            Write(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            Write(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>" +
                string.Concat(sheets.Select((s, i) => $"<sheet name=\"{SecurityElement.Escape(s.Name ?? $"Sheet{i + 1}")}\" sheetId=\"{i + 1}\" r:id=\"rId{i + 1}\"/>")) + "</sheets></workbook>");
            Write(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                string.Concat(sheets.Select((_, i) => $"<Relationship Id=\"rId{i + 1}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{i + 1}.xml\"/>")) +
                "</Relationships>");
            for (var i = 0; i < sheets.Count; i++)
            {
                var rows = sheets[i].Rows.Select((row, r) => $"<row r=\"{r + 1}\">" +
                    string.Concat(row.Select((value, c) => $"<c r=\"{Column(c)}{r + 1}\" t=\"inlineStr\"><is><t xml:space=\"preserve\">{SecurityElement.Escape(value)}</t></is></c>")) + "</row>");
                Write(zip, $"xl/worksheets/sheet{i + 1}.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + string.Concat(rows) + "</sheetData></worksheet>");
            }
        }

        buffer.Position = 0;
        buffer.CopyTo(stream);
    }

    private static string Column(int index)
    {
        var name = string.Empty;
        for (index++; index > 0; index = (index - 1) / 26) name = (char)('A' + (index - 1) % 26) + name;
        return name;
    }

    private static void Write(ZipArchive zip, string name, string xml)
    {
        using var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false));
        writer.Write(xml);
    }
}

/// <summary>
/// This collection has no indexer and no public Add, unlike the collection in Aspose.Cells, which
/// also gives each sheet by index or by name.
/// </summary>
public class WorksheetCollection : IEnumerable<Worksheet>
{
    private readonly List<Worksheet> _sheets = new();

    internal void Add(Worksheet sheet) => _sheets.Add(sheet);
    public IEnumerator<Worksheet> GetEnumerator() => _sheets.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Worksheet
{
    internal List<List<string>> Rows { get; } = new();

    public string Name { get; }
    public PageSetup PageSetup { get; } = new();
    public HorizontalPageBreakCollection HorizontalPageBreaks { get; } = new();
    public List<ListObject> ListObjects { get; } = new();

    internal Worksheet(string name)
    {
        Name = name;
    }
}

/// <summary>
/// This holds only the count of row breaks read from the file; no breaks can be added or listed, as
/// they can in Aspose.Cells.
/// </summary>
public class HorizontalPageBreakCollection
{
    public int Count { get; internal set; }
}

public class PageSetup
{
    private readonly string[] _footers = new string[3];

    public double FooterMargin { get; set; } = 0.3;
    /// <summary>
    /// The PDF writer of this stub never reads FitToPagesTall or FitToPagesWide.
    /// </summary>
    public int FitToPagesTall { get; set; } = 1;
    public int FitToPagesWide { get; set; } = 1;

    /// <summary>Section 0 left, 1 centre, 2 right; the script's &amp;"font" and &amp;size codes are kept.</summary>
    public void SetFooter(int section, string script) => _footers[section] = script;

    /// <summary>The footer sections' text without formatting codes.</summary>
    internal string FooterText => string.Join("  ", _footers.Where(x => !string.IsNullOrEmpty(x))
        .Select(x => Regex.Replace(x, "&\"[^\"]*\"|&\\d+|&[A-Z]", string.Empty).Trim()));
}
