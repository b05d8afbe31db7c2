// Stand-in for Aspose.Words.DocumentBuilder: writes text at a position of a document: into the
// primary footer, or into a node (a paragraph or a content control) it was moved to.
using System.Xml.Linq;
using Aspose.Words.Markup;

namespace Aspose.Words;

public class DocumentBuilder
{
    private readonly Document _document;
    private bool _inFooter;
    private Node _node;

    public DocumentBuilder(Document document)
    {
        _document = document ?? throw new ArgumentNullException(nameof(document));
    }

    public void MoveToHeaderFooter(HeaderFooterType headerFooterType)
    {
        _inFooter = true;
        _node = null;
    }

    public void MoveTo(Node node)
    {
        _node = node ?? throw new ArgumentNullException(nameof(node));
        _inFooter = false;
    }

    /// <summary>In the footer each Write adds a line; elsewhere it adds a run to the current paragraph.</summary>
    public void Write(string text)
    {
        if (_inFooter)
        {
            _document.FooterLines.Add(text ?? string.Empty);
            return;
        }

        CurrentParagraph().AppendChild(new Run(_document, text ?? string.Empty));
    }

    /// <summary>
    /// The HTML's text as paragraphs at the current position; into a content control whose only
    /// content is an empty paragraph, they replace that paragraph.
    /// </summary>
    public void InsertHtml(string html)
    {
        var paragraphs = Document.HtmlParagraphs(html ?? string.Empty).ToList();
        var container = _node is CompositeNode composite && _node is not Paragraph ? composite : (CompositeNode)CurrentParagraph().ParentNode ?? _document;
        var children = container.ChildNodes.ToList();
        if (children.Count == 1 && children[0] is Paragraph empty && !empty.Runs.Any())
        {
            empty.Remove();
        }

        foreach (var paragraph in paragraphs)
        {
            container.AppendChild(new Paragraph(_document, paragraph));
        }
    }

    private Paragraph CurrentParagraph()
    {
        switch (_node)
        {
            case Paragraph paragraph:
                return paragraph;
            case StructuredDocumentTag tag when tag.GetChildNodes(NodeType.Paragraph, true).FirstOrDefault() is Paragraph inner:
                return inner;
            case CompositeNode composite:
                var created = new Paragraph(_document);
                composite.AppendChild(created);
                return created;
            default:
                var last = _document.GetChildNodes(NodeType.Paragraph, false).LastOrDefault() as Paragraph;
                if (last != null) return last;
                var first = new Paragraph(_document);
                _document.AppendChild(first);
                return first;
        }
    }
}
