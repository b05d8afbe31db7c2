// Stand-in for Aspose.Pdf.Document: a PDF document, read, changed and written with PDFsharp (MIT).
// Paragraphs added to pages are laid out when the document is saved; stamps are drawn at once.
using Aspose.Pdf.Annotations;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf;

public class Document : IDisposable
{
    private bool _changed = true;
    private PdfDocument _importDocument;
    private (string User, string Owner, DocumentPrivilege Privilege, CryptoAlgorithm Algorithm)? _encryption;

    /// <summary>PDFsharp writes a document only once: after each write it is read back from the bytes written.</summary>
    internal PdfDocument Pdf { get; private set; }

    public PageCollection Pages { get; }

    /// <summary>Size and margins of pages added later.</summary>
    public PageInfo PageInfo { get; } = new();

    public Document()
    {
        Pdf = new PdfDocument();
        Pages = new PageCollection(this);
    }

    public Document(Stream input)
    {
        ArgumentNullException.ThrowIfNull(input);
        var bytes = ReadAll(input);
        Pdf = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
        Pages = new PageCollection(this);
        foreach (var pdfPage in Pdf.Pages)
        {
            Pages.Attach(new Page(this, pdfPage) { LaidOut = true });
        }
    }

    /// <summary>
    /// An SVG drawing becomes one page of the size the options give; this stand-in keeps the drawing
    /// but does not render it, so the page stays blank.
    /// </summary>
    public Document(Stream input, LoadOptions options) : this()
    {
        ArgumentNullException.ThrowIfNull(input);
        if (options is not SvgLoadOptions svg)
        {
            throw new NotSupportedException($"Loading with {options?.GetType().Name ?? "no options"} is not supported.");
        }

        SvgSource = ReadAll(input);
        var info = svg.PageInfo ?? new PageInfo();
        PageInfo.Width = info.Width;
        PageInfo.Height = info.Height;
        var pdfPage = Pdf.AddPage();
        pdfPage.Width = PdfSharp.Drawing.XUnit.FromPoint(info.Width);
        pdfPage.Height = PdfSharp.Drawing.XUnit.FromPoint(info.Height);
        Pages.Attach(new Page(this, pdfPage) { HasContent = false, LaidOut = true });
    }

    internal byte[] SvgSource { get; }

    /// <summary>The title written into the PDF's information dictionary.</summary>
    public DocumentInfo Info { get; } = new();

    public JavaScriptCollection JavaScript => new(Pdf);

    public PdfAction OpenAction
    {
        get => new ActionSlot(Pdf.Internals.Catalog, "/OpenAction").Get();
        set => new ActionSlot(Pdf.Internals.Catalog, "/OpenAction").Set(value);
    }

    public DocumentActionCollection Actions => new(Pdf.Internals.Catalog);

    public Forms.Form Form => new(Pdf);

    /// <summary>Encryption is applied when the document is saved.</summary>
    public void Encrypt(string userPassword, string ownerPassword, DocumentPrivilege privileges, CryptoAlgorithm cryptoAlgorithm, bool usePdf20)
    {
        _encryption = (userPassword ?? string.Empty, ownerPassword ?? string.Empty, privileges ?? DocumentPrivilege.ForbidAll, cryptoAlgorithm);
    }

    /// <summary>
    /// Conversion to PDF/A is not done by this stand-in: it writes why to the log and answers false.
    /// </summary>
    public bool Convert(Stream outputLog, PdfFormat format, ConvertErrorAction action)
    {
        using var writer = new StreamWriter(outputLog, System.Text.Encoding.UTF8, leaveOpen: true);
        writer.Write($"<ConversionLog><Error>Conversion to {format} is not available in this Aspose.Pdf stand-in.</Error></ConversionLog>");
        return false;
    }

    public void Save(Stream output)
    {
        ArgumentNullException.ThrowIfNull(output);
        var bytes = ToBytes();
        if (_encryption is { } e)
        {
            using var encrypted = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
            var settings = encrypted.SecuritySettings;
            settings.UserPassword = e.User;
            settings.OwnerPassword = e.Owner;
            settings.PermitPrint = e.Privilege.AllowPrint;
            settings.PermitExtractContent = e.Privilege.AllowCopy;
            settings.PermitModifyDocument = e.Privilege.AllowModifyContents;
            settings.PermitAnnotations = e.Privilege.AllowModifyAnnotations;
            settings.PermitFormsFill = e.Privilege.AllowFillIn;
            settings.PermitAssembleDocument = e.Privilege.AllowAssembly;
            settings.PermitFullQualityPrint = e.Privilege.AllowDegradedPrinting;
            if (e.Algorithm == CryptoAlgorithm.AESx256) encrypted.SecurityHandler.SetEncryptionToV5();
            using var buffer = new MemoryStream();
            encrypted.Save(buffer, false);
            bytes = buffer.ToArray();
        }

        output.Write(bytes);
    }

    public void Save(Stream output, SaveFormat format) => Save(output);

    private bool _metadataRemoved;

    /// <summary>Drops the XMP metadata stream of the catalog when the document is written.</summary>
    public void RemoveMetadata() => _metadataRemoved = true;

    /// <summary>The document as it is now (paragraphs laid out, encryption aside).</summary>
    internal byte[] ToBytes()
    {
        foreach (var page in Pages) page.LayOut();
        if (Info.Cleared) Pdf.Info.Elements.Clear();
        if (Info.Title != null) Pdf.Info.Title = Info.Title;
        if (_metadataRemoved) Pdf.Internals.Catalog.Elements.Remove("/Metadata");
        using var buffer = new MemoryStream();
        Pdf.Save(buffer, false);
        var bytes = buffer.ToArray();
        var old = Pdf;
        Pdf = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
        var pages = Pages.ToList();
        for (var i = 0; i < pages.Count && i < Pdf.PageCount; i++)
        {
            pages[i].PdfPage = Pdf.Pages[i];
        }

        old.Dispose();
        return bytes;
    }

    /// <summary>PDFsharp copies pages only from documents opened for import: this document, reopened so.</summary>
    internal PdfPage ImportablePage(int number)
    {
        if (_importDocument == null || _changed || Pages.Any(x => !x.LaidOut))
        {
            _importDocument?.Dispose();
            _importDocument = PdfReader.Open(new MemoryStream(ToBytes()), PdfDocumentOpenMode.Import);
            _changed = false;
        }

        return _importDocument.Pages[number - 1];
    }

    /// <summary>Marks the document as changed since it was last written.</summary>
    internal void Touch() => _changed = true;

    public void Dispose()
    {
        Pdf.Dispose();
        _importDocument?.Dispose();
    }

    private static byte[] ReadAll(Stream input)
    {
        if (input.CanSeek) input.Position = 0;
        using var buffer = new MemoryStream();
        input.CopyTo(buffer);
        return buffer.ToArray();
    }
}

public class DocumentInfo
{
    public string Title { get; set; }

    /// <summary>Set by <see cref="Clear"/>: the information dictionary is emptied when the document is written.</summary>
    internal bool Cleared { get; private set; }

    /// <summary>Drops every entry (title, author, producer, dates...); PDFsharp may write its producer again.</summary>
    public void Clear()
    {
        Title = null;
        Cleared = true;
    }
}

/// <summary>Document-level JavaScript (the /Names /JavaScript name tree of the catalog).</summary>
public class JavaScriptCollection
{
    private readonly PdfDocument _pdf;

    internal JavaScriptCollection(PdfDocument pdf)
    {
        _pdf = pdf;
    }

    private PdfArray Names()
    {
        var names = PdfObjects.Dictionary(_pdf.Internals.Catalog.Elements, "/Names");
        var js = names == null ? null : PdfObjects.Dictionary(names.Elements, "/JavaScript");
        return js == null ? null : PdfObjects.Array(js.Elements, "/Names");
    }

    /// <summary>A copy, so entries can be removed while going through it.</summary>
    public IReadOnlyList<string> Keys
    {
        get
        {
            var names = Names();
            if (names == null) return Array.Empty<string>();
            var keys = new List<string>();
            for (var i = 0; i + 1 < names.Elements.Count; i += 2)
            {
                keys.Add(names.Elements[i] is PdfString s ? s.Value : names.Elements[i]?.ToString());
            }

            return keys;
        }
    }

    public bool Remove(string key)
    {
        var names = Names();
        if (names == null) return false;
        for (var i = 0; i + 1 < names.Elements.Count; i += 2)
        {
            var name = names.Elements[i] is PdfString s ? s.Value : names.Elements[i]?.ToString();
            if (name == key)
            {
                names.Elements.RemoveAt(i + 1);
                names.Elements.RemoveAt(i);
                return true;
            }
        }

        return false;
    }
}

/// <summary>Document additional actions (/AA of the catalog), by trigger.</summary>
public class DocumentActionCollection
{
    private readonly PdfDictionary _catalog;

    internal DocumentActionCollection(PdfDictionary catalog)
    {
        _catalog = catalog;
    }

    private PdfAction Get(string key) => new ActionSlot(PdfObjects.AdditionalActions(_catalog), key).Get();
    private void Set(string key, PdfAction value) => new ActionSlot(PdfObjects.AdditionalActions(_catalog), key).Set(value);

    public PdfAction BeforeClosing { get => Get("/WC"); set => Set("/WC", value); }
    public PdfAction BeforeSaving { get => Get("/WS"); set => Set("/WS", value); }
    public PdfAction AfterSaving { get => Get("/DS"); set => Set("/DS", value); }
    public PdfAction BeforePrinting { get => Get("/WP"); set => Set("/WP", value); }
    public PdfAction AfterPrinting { get => Get("/DP"); set => Set("/DP", value); }
}
