/*
 * Writes values into content controls matched by title: plain text tags get text with their style
 * kept, rich text tags get rendered HTML, and dual-state rich text tags get contents moved in from
 * another tag. Each method keeps the first field per title, so duplicate titles do not break the
 * dictionary.
 */
using Aspose.Words;
using Aspose.Words.Markup;
using Demands.Printing.WordTemplates.WordFields;
using Solo.Toolbox.Extensions;
using System.Drawing;
using System.Linq;

namespace Demands.Printing.WordTemplates;

internal class TextFiller
{
    public void FillInPlainTextControls(IEnumerable<PlainTextWordField> plainTextControls,
        IEnumerable<StructuredDocumentTag> plainTextTags,
        Color? textHighlightColor)
    {
        var plainTextControlByTitle = plainTextControls
            .DistinctBy(x => x.Title)
            .ToDictionary(x => x.Title, x => x);

        // Tags with no field of the same title are left as they are.
        foreach (StructuredDocumentTag tag in plainTextTags.ToList())
        {
            if (plainTextControlByTitle.TryGetValue(tag.Title, out var plainTextControlToFill))
            {
                tag.SetTextPreservingStyle(plainTextControlToFill.Value, textHighlightColor);
            }
        }
    }

    public void FillInDualRichTextControls(Document document,
        IEnumerable<DualStateRichTextWordField> dualStateRichTextControls,
        IEnumerable<StructuredDocumentTag> documentTags)
    {
        var dualStateRichTextControlByTitle = dualStateRichTextControls
            .DistinctBy(x => x.Title)
            .ToDictionary(x => x.Title, x => x);

        var documentTagsList = documentTags.ToList();
        var dualRichTextTags = documentTagsList.Where(x => x.SdtType == SdtType.RichText);
        // Every tag of any type is indexed here, first one per title, so the source of the moved
        // content can be any kind of control.
        var documentTagsByTitle = documentTagsList.DistinctBy(x => x.Title)
            .ToDictionary(x => x.Title, x => x);

        foreach (var tag in dualRichTextTags)
        {
            if (dualStateRichTextControlByTitle.TryGetValue(tag.Title, out var dualStateRichTextControlToFill))
            {
                // Example: with UseAlternativeValue true and AlternativeControlTitle B, the
                // children of the first tag titled B are moved into this tag.
                string controlTitleToFill = dualStateRichTextControlToFill.UseAlternativeValue
                    ? dualStateRichTextControlToFill.AlternativeControlTitle
                    : dualStateRichTextControlToFill.MainControlTitle;

                if (documentTagsByTitle.TryGetValue(controlTitleToFill, out var controlToUseAsValue))
                {
                    // The children are listed first because appending a node already in the tree
                    // moves it, which would change the source's live child collection mid-loop;
                    // the source tag ends up empty.
                    var children = controlToUseAsValue.ChildNodes.ToList();

                    tag.RemoveAllChildren();

                    foreach (var child in children)
                    {
                        tag.AppendChild(child);
                    }
                }
            }
        }
    }

    public void FillInRichTextControls(Document document,
        IEnumerable<RichTextWordField> richTextWordFields,
        IEnumerable<StructuredDocumentTag> richTextTags,
        Color? textHighlightColor)
    {
        var richTextWordFieldByTitle = richTextWordFields
            .DistinctBy(x => x.Title)
            .ToDictionary(x => x.Title, x => x);

        var richTextTagsToFill =
            richTextTags.Where(x => x.SdtType == SdtType.RichText).ToList();
        var documentBuilder = new DocumentBuilder(document);

        foreach (var richTextTag in richTextTagsToFill)
        {
            if (richTextWordFieldByTitle.TryGetValue(
                    richTextTag.Title,
                    out var richTextControlToFill))
            {
                // The empty paragraph gives the builder a position inside the cleared tag for
                // MoveTo and the HTML insertion.
                richTextTag.RemoveAllChildren();
                richTextTag.AppendChild(new Paragraph(document));
                documentBuilder.MoveTo(richTextTag);

                string cssString = richTextControlToFill.CssStyles +
                                   "<div class='body-text'>" +
                                   richTextControlToFill.Value +
                                   "</div>";

                documentBuilder.InsertHtml(cssString);

                // Every run in the tag, including those produced from the HTML, gets the highlight
                // color, or Color.Empty when highlighting is off.
                richTextTag.GetChildNodes(NodeType.Run, true)
                    .ForEach(node =>
                        ((Run)node).Font.HighlightColor = textHighlightColor ?? Color.Empty);
            }
        }
    }
}
