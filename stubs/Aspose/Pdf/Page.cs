// Stand-in for Aspose.Pdf: a page of a document (a PDFsharp page): its size, the paragraphs and
// footer laid out on it when the document is saved, and the stamps drawn on it when added.
using Aspose.Pdf.Annotations;
using PdfSharp.Pdf;

namespace Aspose.Pdf;

public class Page
{
    private PageInfo _pageInfo;

    internal Document Owner { get; }
    internal PdfPage PdfPage { get; set; }
    internal bool LaidOut { get; set; }
    internal Page IsContinuationOf { get; init; }

    /// <summary>False for a page made from an SVG drawing, which this stand-in does not render.</summary>
    internal bool HasContent { get; init; } = true;

    public Paragraphs Paragraphs { get; } = new();
    public HeaderFooter Footer { get; set; }

    internal Page(Document owner, PdfPage pdfPage)
    {
        Owner = owner;
        PdfPage = pdfPage;
    }

    /// <summary>1-based position in the document.</summary>
    public int Number => Owner.Pages.IndexOf(this) + 1;

    /// <summary>Setting it resizes the page.</summary>
    public PageInfo PageInfo
    {
        get => _pageInfo ??= new PageInfo { Width = PdfPage.Width.Point, Height = PdfPage.Height.Point, Margin = Owner.PageInfo.Margin };
        set
        {
            _pageInfo = value ?? throw new ArgumentNullException(nameof(value));
            PdfPage.Width = PdfSharp.Drawing.XUnit.FromPoint(value.Width);
            PdfPage.Height = PdfSharp.Drawing.XUnit.FromPoint(value.Height);
            Owner.Touch();
        }
    }

    public Rectangle Rect => new(0, 0, PdfPage.Width.Point, PdfPage.Height.Point);

    /// <summary>The page box, turned by the page's rotation when <paramref name="considerRotation"/>.</summary>
    public Rectangle GetPageRect(bool considerRotation)
    {
        var width = PdfPage.Width.Point;
        var height = PdfPage.Height.Point;
        var turned = considerRotation && Math.Abs(PdfPage.Rotate) % 180 == 90;
        return turned ? new Rectangle(0, 0, height, width) : new Rectangle(0, 0, width, height);
    }

    public PageActionCollection Actions => new(PdfPage);

    public IReadOnlyList<Annotation> Annotations
    {
        get
        {
            var annots = PdfObjects.Array(PdfPage.Elements, "/Annots");
            if (annots == null) return Array.Empty<Annotation>();
            return Enumerable.Range(0, annots.Elements.Count)
                .Select(i => PdfObjects.Item(annots, i))
                .Where(x => x != null)
                .Select(Annotation.From)
                .ToList();
        }
    }

    public void AddStamp(Stamp stamp)
    {
        ArgumentNullException.ThrowIfNull(stamp);
        PdfDrawing.DrawStamp(PdfPage, stamp);
        Owner.Touch();
    }

    internal void LayOut()
    {
        if (LaidOut) return;
        LaidOut = true;
        PdfDrawing.DrawParagraphs(PdfPage, PageInfo, Paragraphs, Footer, NextPage);
    }

    /// <summary>A continuation page of the same size after the last page this one's paragraphs reached.</summary>
    private PdfPage NextPage()
    {
        var last = Owner.Pages.Skip(Number - 1).TakeWhile(x => x == this || x.IsContinuationOf == this).Last();
        var pdfPage = Owner.Pdf.Pages.Insert(Owner.Pdf.Pages.Cast<PdfPage>().ToList().IndexOf(last.PdfPage) + 1);
        pdfPage.Width = PdfPage.Width;
        pdfPage.Height = PdfPage.Height;
        Owner.Pages.Insert(Owner.Pages.IndexOf(last) + 1, new Page(Owner, pdfPage) { LaidOut = true, IsContinuationOf = this });
        return pdfPage;
    }
}

/// <summary>Open and close actions of a page (/AA /O and /C).</summary>
public class PageActionCollection
{
    private readonly PdfPage _page;

    internal PageActionCollection(PdfPage page)
    {
        _page = page;
    }

    public PdfAction OnOpen
    {
        get => new ActionSlot(PdfObjects.AdditionalActions(_page), "/O").Get();
        set => new ActionSlot(PdfObjects.AdditionalActions(_page), "/O").Set(value);
    }

    public PdfAction OnClose
    {
        get => new ActionSlot(PdfObjects.AdditionalActions(_page), "/C").Get();
        set => new ActionSlot(PdfObjects.AdditionalActions(_page), "/C").Set(value);
    }
}

/// <summary>Pages of a document, numbered from 1.</summary>
public class PageCollection : IEnumerable<Page>
{
    private readonly Document _owner;
    private readonly List<Page> _pages = new();

    internal PageCollection(Document owner)
    {
        _owner = owner;
    }

    public int Count => _pages.Count;

    public Page this[int number] => _pages[number - 1];

    internal int IndexOf(Page page) => _pages.IndexOf(page);

    internal void Attach(Page page) => _pages.Add(page);

    internal void Insert(int index, Page page) => _pages.Insert(index, page);

    /// <summary>A new blank page of the document's page size.</summary>
    public Page Add()
    {
        var pdfPage = _owner.Pdf.AddPage();
        pdfPage.Width = PdfSharp.Drawing.XUnit.FromPoint(_owner.PageInfo.Width);
        pdfPage.Height = PdfSharp.Drawing.XUnit.FromPoint(_owner.PageInfo.Height);
        var page = new Page(_owner, pdfPage);
        _pages.Add(page);
        _owner.Touch();
        return page;
    }

    /// <summary>A copy of a page of another document (as that document is at this moment), appended.</summary>
    public Page Add(Page page)
    {
        ArgumentNullException.ThrowIfNull(page);
        var pdfPage = _owner.Pdf.AddPage(page.Owner.ImportablePage(page.Number));
        var copy = new Page(_owner, pdfPage) { HasContent = page.HasContent, LaidOut = true };
        _pages.Add(copy);
        _owner.Touch();
        return copy;
    }

    /// <summary>Runs the absorber over all pages.</summary>
    public void Accept(Text.TextFragmentAbsorber absorber)
    {
        ArgumentNullException.ThrowIfNull(absorber);
        absorber.Visit(_owner);
    }

    public IEnumerator<Page> GetEnumerator() => _pages.ToList().GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
