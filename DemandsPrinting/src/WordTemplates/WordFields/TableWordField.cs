/*
 * Table field made of rows of named cells, whose values are settable within this assembly; a null
 * row collection becomes empty, and the title may be null.
 */
namespace Demands.Printing.WordTemplates.WordFields;

public sealed record TableCellWordField(string ColumnName, string Value)
{
    public string Value { get; internal set; } = Value;
}

public sealed record TableRowWordField(IReadOnlyCollection<TableCellWordField> Cells);

public sealed record TableWordField : IWordField
{
    public IReadOnlyCollection<TableRowWordField> Rows { get; }
    public string? Title { get; }

    public TableWordField(string? title, IReadOnlyCollection<TableRowWordField> rows)
    {
        Rows = rows ?? [];
        Title = title;
    }
}
