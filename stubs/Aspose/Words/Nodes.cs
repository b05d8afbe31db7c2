// Stand-in for Aspose.Words: the document tree, over the WordprocessingML of a .docx
// (word/document.xml). Nodes are views of the XML elements: changing a node changes the XML
// that is written back when the document is saved.
using System.Xml.Linq;

namespace Aspose.Words;

public enum NodeType
{
    Any,
    Document,
    Body,
    Paragraph,
    Run,
    Table,
    Row,
    Cell,
    StructuredDocumentTag
}

public abstract class Node
{
    internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    private readonly Document _document;

    internal XElement Element { get; }

    public Document Document => _document ?? this as Document;

    private protected Node(Document document, XElement element)
    {
        _document = document;
        Element = element;
    }

    public abstract NodeType NodeType { get; }

    /// <summary>The nearest enclosing node (a content control's content belongs to the control).</summary>
    public CompositeNode ParentNode
    {
        get
        {
            for (var parent = Element.Parent; parent != null; parent = parent.Parent)
            {
                if (Wrap(Document, parent) is CompositeNode node) return node;
            }

            return null;
        }
    }

    /// <summary>A copy, not in the tree until appended somewhere.</summary>
    public Node Clone(bool isCloneChildren)
    {
        var copy = new XElement(Element.Name, Element.Attributes());
        if (isCloneChildren) copy.Add(Element.Nodes().Select(x => x is XElement e ? new XElement(e) : x));
        else copy.Add(Element.Elements().Where(IsProperties).Select(x => new XElement(x)));
        return Wrap(Document, copy);
    }

    public void Remove()
    {
        if (Element.Parent != null) Element.Remove();
    }

    internal static bool IsProperties(XElement element) => element.Name.LocalName.EndsWith("Pr") || element.Name.LocalName == "tblGrid";

    internal static Node Wrap(Document document, XElement element)
    {
        if (element.Name.Namespace != W) return null;
        return element.Name.LocalName switch
        {
            "p" => new Paragraph(document, element),
            "r" => new Run(document, element),
            "tbl" => new Tables.Table(document, element),
            "tr" => new Tables.Row(document, element),
            "tc" => new Tables.Cell(document, element),
            "sdt" => new Markup.StructuredDocumentTag(document, element),
            "body" => new Body(document, element),
            _ => null
        };
    }

    public override bool Equals(object obj) => obj is Node other && ReferenceEquals(other.Element, Element);
    public override int GetHashCode() => Element.GetHashCode();
}

public abstract class CompositeNode : Node
{
    private protected CompositeNode(Document document, XElement element) : base(document, element)
    {
    }

    /// <summary>The element that holds the children (a content control holds them in its sdtContent).</summary>
    internal virtual XElement Container => Element;

    public NodeCollection ChildNodes => new(Container.Elements().Select(x => Wrap(Document, x)).Where(x => x != null));

    public Node FirstChild => ChildNodes.FirstOrDefault();

    public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
    {
        var elements = isDeep ? Container.Descendants() : Container.Elements();
        return new(elements.Select(x => Wrap(Document, x)).Where(x => x != null && (nodeType == NodeType.Any || x.NodeType == nodeType)));
    }

    /// <summary>Moves the node here (out of where it was), as the last child.</summary>
    public Node AppendChild(Node node)
    {
        ArgumentNullException.ThrowIfNull(node);
        if (node.Element.Parent != null) node.Element.Remove();
        Container.Add(node.Element);
        return node;
    }

    public void RemoveAllChildren() => Container.Elements().Where(x => !IsProperties(x)).Remove();
}

public class NodeCollection : IEnumerable<Node>
{
    private readonly List<Node> _nodes;

    internal NodeCollection(IEnumerable<Node> nodes)
    {
        _nodes = nodes.ToList();
    }

    public IEnumerator<Node> GetEnumerator() => _nodes.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Body : CompositeNode
{
    internal Body(Document document, XElement element) : base(document, element)
    {
    }

    public override NodeType NodeType => NodeType.Body;
}

public class Paragraph : CompositeNode
{
    internal Paragraph(Document document, XElement element) : base(document, element)
    {
    }

    public Paragraph(Document document) : this(document, new XElement(W + "p"))
    {
    }

    public override NodeType NodeType => NodeType.Paragraph;

    public RunCollection Runs => new(this);
}

public class RunCollection : IEnumerable<Run>
{
    private readonly Paragraph _paragraph;

    internal RunCollection(Paragraph paragraph)
    {
        _paragraph = paragraph;
    }

    private List<Run> Items => _paragraph.Element.Elements(Node.W + "r").Select(x => new Run(_paragraph.Document, x)).ToList();

    public Run this[int index] => Items[index];

    public void Add(Run run) => _paragraph.AppendChild(run);

    public IEnumerator<Run> GetEnumerator() => Items.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Run : Node
{
    internal Run(Document document, XElement element) : base(document, element)
    {
    }

    public Run(Document document, string text) : this(document, new XElement(W + "r"))
    {
        Text = text;
    }

    public override NodeType NodeType => NodeType.Run;

    /// <summary>Tabs and breaks read as \t and \n; setting replaces all text of the run.</summary>
    public string Text
    {
        get => string.Concat(Element.Elements().Select(x => x.Name.LocalName switch
        {
            "t" or "delText" => x.Value,
            "tab" => "\t",
            "br" or "cr" => "\n",
            _ => string.Empty
        }));
        set
        {
            Element.Elements().Where(x => x.Name.LocalName is "t" or "delText" or "tab" or "br" or "cr").Remove();
            Element.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), value ?? string.Empty));
        }
    }

    public Font Font => new(this);
}

/// <summary>Character formatting of a run (its w:rPr).</summary>
public class Font
{
    private readonly Run _run;

    internal Font(Run run)
    {
        _run = run;
    }

    /// <summary>Shown as the run's shading; Color.Empty removes highlight and shading.</summary>
    public System.Drawing.Color HighlightColor
    {
        get
        {
            var fill = _run.Element.Element(Node.W + "rPr")?.Element(Node.W + "shd")?.Attribute(Node.W + "fill")?.Value;
            return fill is { Length: 6 } ? System.Drawing.ColorTranslator.FromHtml("#" + fill) : System.Drawing.Color.Empty;
        }
        set
        {
            var rPr = _run.Element.Element(Node.W + "rPr");
            rPr?.Elements().Where(x => x.Name.LocalName is "highlight" or "shd").Remove();
            if (value.IsEmpty || value.A == 0) return;
            if (rPr == null)
            {
                rPr = new XElement(Node.W + "rPr");
                _run.Element.AddFirst(rPr);
            }

            rPr.Add(new XElement(Node.W + "shd", new XAttribute(Node.W + "val", "clear"), new XAttribute(Node.W + "color", "auto"),
                new XAttribute(Node.W + "fill", $"{value.R:X2}{value.G:X2}{value.B:X2}")));
        }
    }
}
