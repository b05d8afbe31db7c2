/*
 * Aspose.Words helpers for Word templates. One clones a table row as an empty row that keeps its
 * formatting; the other replaces a content control's text while keeping the style of its first
 * run.
 */
using Aspose.Words;
using Aspose.Words.Markup;
using Aspose.Words.Tables;
using System.Drawing;
using System.Linq;

namespace Demands.Printing.WordTemplates
{
  internal static class AsposeWordExtensions
  {
    public static Row GetEmptyFormattedRow(this Row row, Document document)
    {
      // The deep clone is not attached to the document, so the caller must insert it. Every run at
      // any depth keeps its font but loses its text.
      var newRow = (Row)row.Clone(true);
      foreach (Run childRun in newRow.GetChildNodes(NodeType.Run, true).Cast<Run>().ToList())
      {
        childRun.Text = string.Empty;
      }

      return newRow;
    }

    /// <summary>
    /// Asposowi chodzi tylko o to żeby podmienić tekst, w innym przypadku ustawia się za tag i zostawia placeholder temat
    /// </summary>
    public static void SetTextPreservingStyle(this StructuredDocumentTag tag, string text, Color? textHighlightColor)
    {
      // Direct child runs are tried first; if there are none, runs nested deeper are used and the
      // nodes that contain them stay. A tag with no runs at all is left unchanged.
      var firstRun = tag.GetChildNodes(NodeType.Run, false).Cast<Run>().FirstOrDefault();
      if (firstRun != null)
      {
        firstRun.Text = text;
        // RemoveAllChildren also detaches firstRun, so it is appended back as the tag's only
        // child.
        tag.RemoveAllChildren();
        tag.AppendChild(firstRun);
        firstRun.Font.HighlightColor = textHighlightColor ?? Color.Empty;
      }
      else
      {
        var runs = tag.GetChildNodes(NodeType.Run, true).Cast<Run>().ToList();
        if (runs.Any())
        {
          runs[0].Text = text;
          runs[0].Font.HighlightColor = textHighlightColor ?? Color.Empty;
          for (int i = 1; i < runs.Count; i++)
          {
            runs[i].Remove();
          }
        }
      }
    }
  }
}
