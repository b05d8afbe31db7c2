/*
 * Fills a Word table from a TableWordField: titled content controls in the first row name the
 * columns, the second row is taken as a formatting template and removed, and one deep clone of it
 * is appended per data row, with each value placed at its column's header position.
 */
using Aspose.Words;
using Aspose.Words.Markup;
using Aspose.Words.Tables;
using Demands.Printing.WordTemplates.WordFields;
using Solo.Toolbox.Extensions;
using System.Linq;

namespace Demands.Printing.WordTemplates;

internal sealed class TableFiller
{
    /// <summary>
    /// Values whose column name matches no header cell are skipped. Example: header cells titled
    /// Name and Qty with data {Name: A, Qty: 3} give a new last row holding A in cell 0 and 3 in
    /// cell 1.
    /// </summary>
    public void FillInTableControl(Document document, Table table, TableWordField tableWordField)
    {
        var cellByColumnNameMap = CreateColumnCellByNameMap(table);
        var rowTemplate = table.Rows[1].GetEmptyFormattedRow(document);

        table.Rows[1].Remove();

        foreach (var tableRowWordField in tableWordField.Rows)
        {
            var row = (Row)rowTemplate.Clone(true);

            foreach (var tableCellWordField in tableRowWordField.Cells)
            {
                if (cellByColumnNameMap.TryGetValue(tableCellWordField.ColumnName, out var cellToFill))
                {
                    int cellIndex = table.FirstRow.Cells.IndexOf(cellToFill);

                    // Writing into the first run keeps that run's formatting; an empty cell gets a
                    // fresh run with default formatting instead.
                    if (row.Cells[cellIndex].FirstParagraph.Runs.Any())
                    {
                        row.Cells[cellIndex].FirstParagraph.Runs[0].Text = tableCellWordField.Value;
                    }
                    else
                    {
                        row.Cells[cellIndex].FirstParagraph.Runs.Add(new Run(document, tableCellWordField.Value));
                    }
                }
            }
            
            table.AppendChild(row);
        }
    }

    /// <summary>
    /// Reads column names from four layouts in the first row: a titled tag wrapping a cell, an
    /// untitled wrapping tag inside a titled tag (the outer title is used), a titled tag as a
    /// cell's first child, and a titled tag first in a cell's first paragraph.
    /// </summary>
    private static Dictionary<string, Cell> CreateColumnCellByNameMap(Table table)
    {
        var cellStructuredDocumentTags = table.FirstRow.GetChildNodes(NodeType.StructuredDocumentTag, true)
            .Cast<StructuredDocumentTag>()
            .Where(x => x.FirstChild is Cell)
            .ToList();

        var cellTagsWithName = cellStructuredDocumentTags
            .Where(x => !x.Title.IsNullOrWhiteSpace())
            .ToList();

        var mapCellByName = cellTagsWithName.ToDictionary(
            x => x.Title,
            x => x.FirstChild as Cell);

        var tagCellsWithParentName = cellStructuredDocumentTags
            .Except(cellTagsWithName)
            .Where(x => x.ParentNode is StructuredDocumentTag parentTag && !parentTag.Title.IsNullOrWhiteSpace());

        mapCellByName.AddRange(tagCellsWithParentName.ToDictionary(
            x => ((StructuredDocumentTag)x.ParentNode).Title,
            x => x.FirstChild as Cell));

        // Cells already reached through a wrapping tag are left out of the two later lookups.
        var childCells = cellStructuredDocumentTags.Select(x => x.FirstChild);

        var cellsWithChildTags = table.FirstRow.Cells
            .Where(x=>!childCells.Contains(x))
            .Where(x => ((Cell)x).FirstChild is StructuredDocumentTag tag && !tag.Title.IsNullOrWhiteSpace());

        // Only cell-level tags that carry a title are mapped; untitled ones are skipped.
        mapCellByName.AddRange(cellsWithChildTags.ToDictionary(
            x => ((StructuredDocumentTag)((Cell)x).FirstChild).Title,
            x => (Cell)x));

        var cellsWithParagraphsOnly = table.FirstRow.Cells
            .Where(x => !childCells.Contains(x))
            .Where(x =>
            {
                var c = (Cell)x;
                return c.FirstChild is Paragraph { FirstChild: StructuredDocumentTag tag } && !tag.Title.IsNullOrWhiteSpace();
            });

        mapCellByName.AddRange(cellsWithParagraphsOnly.ToDictionary(
            x =>
            {
                var c = (Cell)x;
                var p = (Paragraph)c.FirstChild;
                var sdt = (StructuredDocumentTag)p.FirstChild;
                return sdt.Title;
            },
            x => (Cell)x));

        return mapCellByName;
    }
}
