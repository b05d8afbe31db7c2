// Stand-in for Aspose.Words.Tables: tables, rows and cells of the document tree (w:tbl, w:tr, w:tc).
using System.Xml.Linq;

namespace Aspose.Words.Tables;

public class Table : CompositeNode
{
    internal Table(Document document, XElement element) : base(document, element)
    {
    }

    public override NodeType NodeType => NodeType.Table;

    public RowCollection Rows => new(Element.Elements(W + "tr").Select(x => new Row(Document, x)));

    public Row FirstRow => Rows.FirstOrDefault();
}

public class Row : CompositeNode
{
    internal Row(Document document, XElement element) : base(document, element)
    {
    }

    public override NodeType NodeType => NodeType.Row;

    /// <summary>The row's cells, including cells wrapped in content controls, in order.</summary>
    public CellCollection Cells => new(Element.Elements().SelectMany(CellsOf).Select(x => new Cell(Document, x)));

    private static IEnumerable<XElement> CellsOf(XElement element) =>
        element.Name == W + "tc" ? new[] { element }
        : element.Name == W + "sdt" ? element.Elements(W + "sdtContent").Elements().SelectMany(CellsOf)
        : Enumerable.Empty<XElement>();
}

public class Cell : CompositeNode
{
    internal Cell(Document document, XElement element) : base(document, element)
    {
    }

    public override NodeType NodeType => NodeType.Cell;

    public Paragraph FirstParagraph => Element.Descendants(W + "p").Select(x => new Paragraph(Document, x)).FirstOrDefault();
}

public class RowCollection : IEnumerable<Row>
{
    private readonly List<Row> _rows;

    internal RowCollection(IEnumerable<Row> rows)
    {
        _rows = rows.ToList();
    }

    public Row this[int index] => _rows[index];
    public IEnumerator<Row> GetEnumerator() => _rows.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class CellCollection : IEnumerable<Cell>
{
    private readonly List<Cell> _cells;

    internal CellCollection(IEnumerable<Cell> cells)
    {
        _cells = cells.ToList();
    }

    public Cell this[int index] => _cells[index];
    public int IndexOf(Cell cell) => _cells.IndexOf(cell);
    public IEnumerator<Cell> GetEnumerator() => _cells.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
