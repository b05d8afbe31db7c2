// Stand-in for Aspose.Pdf.Text: a line of text placed on a page, or found on one by an absorber.
using System.Text.RegularExpressions;
using UglyToad.PdfPig;

namespace Aspose.Pdf.Text;

public class TextFragment : BaseParagraph
{
    public string Text { get; set; }
    public TextState TextState { get; } = new();

    /// <summary>Where a found fragment lies on its page; null for fragments made to be placed.</summary>
    public Rectangle Rectangle { get; internal set; }

    /// <summary>The page a found fragment lies on.</summary>
    public Page Page { get; internal set; }

    public TextFragment()
    {
    }

    public TextFragment(string text)
    {
        Text = text;
    }
}

public class TextSearchOptions
{
    public bool IsRegularExpressionUsed { get; }

    public TextSearchOptions(bool isRegularExpressionUsed)
    {
        IsRegularExpressionUsed = isRegularExpressionUsed;
    }
}

public class TextFragmentCollection : IEnumerable<TextFragment>
{
    private readonly List<TextFragment> _items = new();

    internal void Add(TextFragment fragment) => _items.Add(fragment);

    public IEnumerator<TextFragment> GetEnumerator() => _items.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// Finds text on pages (read with PdfPig from the document as saved at that moment). The letters of
/// a page are joined in reading order; a match's rectangle spans the letters it covers.
/// </summary>
public class TextFragmentAbsorber
{
    private readonly string _phrase;
    private readonly TextSearchOptions _options;

    public TextFragmentCollection TextFragments { get; } = new();

    public TextFragmentAbsorber(string phrase, TextSearchOptions options = null)
    {
        _phrase = phrase ?? string.Empty;
        _options = options ?? new TextSearchOptions(false);
    }

    internal void Visit(Document document)
    {
        var bytes = document.ToBytes();
        using var pdf = PdfDocument.Open(bytes);
        var regex = _options.IsRegularExpressionUsed ? new Regex(_phrase) : new Regex(Regex.Escape(_phrase));
        foreach (var pdfPage in pdf.GetPages())
        {
            var letters = pdfPage.Letters;
            var text = string.Concat(letters.Select(x => x.Value));
            var starts = new List<int>(letters.Count);
            var position = 0;
            foreach (var letter in letters)
            {
                starts.Add(position);
                position += letter.Value.Length;
            }

            foreach (Match match in regex.Matches(text))
            {
                if (match.Length == 0) continue;
                var covered = Enumerable.Range(0, letters.Count)
                    .Where(i => starts[i] < match.Index + match.Length && starts[i] + letters[i].Value.Length > match.Index)
                    .Select(i => letters[i].GlyphRectangle)
                    .ToList();
                TextFragments.Add(new TextFragment(match.Value)
                {
                    Page = document.Pages[pdfPage.Number],
                    Rectangle = new Rectangle(covered.Min(x => x.Left), covered.Min(x => x.Bottom), covered.Max(x => x.Right), covered.Max(x => x.Top))
                });
            }
        }
    }
}
