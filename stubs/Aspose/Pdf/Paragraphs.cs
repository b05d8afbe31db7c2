// Stand-in for Aspose.Pdf: content laid out on a page from top to bottom (text lines and images),
// and page footers.
using Aspose.Pdf.Text;

namespace Aspose.Pdf;

public abstract class BaseParagraph
{
    public HorizontalAlignment HorizontalAlignment { get; set; }
    public VerticalAlignment VerticalAlignment { get; set; }
}

public class Paragraphs : IEnumerable<BaseParagraph>
{
    private readonly List<BaseParagraph> _items = new();

    public int Count => _items.Count;

    public void Add(BaseParagraph paragraph) => _items.Add(paragraph ?? throw new ArgumentNullException(nameof(paragraph)));

    public IEnumerator<BaseParagraph> GetEnumerator() => _items.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Image : BaseParagraph
{
    public Stream ImageStream { get; set; }
    public double FixWidth { get; set; }
    public double FixHeight { get; set; }
}

public class HeaderFooter
{
    public MarginInfo Margin { get; set; } = new();
    public Paragraphs Paragraphs { get; set; } = new();
}

public class LoadOptions
{
}

/// <summary>Loading an SVG drawing as a one-page document.</summary>
public class SvgLoadOptions : LoadOptions
{
    public bool AdjustPageSize { get; set; }
    public PageInfo PageInfo { get; set; }
}
