// Stand-in for Aspose.Cells.Tables: the tables (list objects) of a worksheet.
namespace Aspose.Cells.Tables;

public enum TableStyleType
{
    None,
    TableStyleMedium2
}

public class ListObject
{
    public TableStyleType TableStyleType { get; set; } = TableStyleType.TableStyleMedium2;
}
