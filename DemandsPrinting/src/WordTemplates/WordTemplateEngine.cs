/*
 * Loads a Word template from a path or stream, fills its content controls from a set of IWordField
 * values and returns the result as a DOCX or PDF stream rewound to its start. All content controls
 * are collected once before filling, and four fill steps run in a fixed order over that same list:
 * plain text, tables, dual-state rich text, then rich text. Highlighting settings come from the
 * configuration and are passed as null when disabled.
 */
using Aspose.Words;
using Aspose.Words.Markup;
using Aspose.Words.Tables;
using Demands.Printing.WordTemplates.WordFields;
using Solo.Toolbox.Extensions;

namespace Demands.Printing.WordTemplates;

internal sealed class WordTemplateEngine(WordTemplatesConfiguration config)
{
    private readonly WordTemplatesConfiguration _config = config;

    public Stream FillTemplate(string templateFilePath,
        IReadOnlyCollection<IWordField> controls,
        WordTemplateResultFormat resultFormat)
    {
        var document = new Document(templateFilePath);
        return FillTemplate(document, controls, resultFormat);
    }

    public Stream FillTemplate(Stream templateFileStream,
        IReadOnlyCollection<IWordField> controls,
        WordTemplateResultFormat resultFormat)
    {
        // The caller's stream is disposed once the document has been filled and saved, so it
        // cannot be reused afterwards.
        using (templateFileStream)
        {
            var document = new Document(templateFileStream);
            return FillTemplate(document, controls, resultFormat);
        }
    }

    private Stream FillTemplate(Document document,
        IReadOnlyCollection<IWordField> controls,
        WordTemplateResultFormat resultFormat)
    {
        // Collected once and shared by all four steps; each step filters it for the tags it
        // handles.
        var documentTags = document.GetChildNodes(NodeType.StructuredDocumentTag, true)
            .Cast<StructuredDocumentTag>()
            .ToList();

        FillInPlainTextControls(document, controls, documentTags);
        FillInTableControls(document, controls, documentTags);
        // Dual-state filling runs before rich text filling; both target rich text tags, so a tag
        // matched by both kinds of field ends with the RichTextWordField content.
        FillInDualRichTextControls(document, controls, documentTags);
        FillInRichTextControls(document, controls, documentTags);

        var resultStream = new MemoryStream();
        // An unsupported format only throws here, after all filling has been done.
        document.Save(resultStream, GetSaveFormat(resultFormat));
        // Rewinding lets the caller read the saved document from the start; the caller owns the
        // returned stream.
        resultStream.Seek(0, SeekOrigin.Begin);
        return resultStream;
    }

    private static SaveFormat GetSaveFormat(WordTemplateResultFormat resultFormat)
    {
        return resultFormat switch
        {
            WordTemplateResultFormat.DOCX => SaveFormat.Docx,
            WordTemplateResultFormat.PDF => SaveFormat.Pdf,
            _ => throw new ArgumentOutOfRangeException(nameof(resultFormat), resultFormat, null)
        };
    }

    private void FillInPlainTextControls(Document document,
        IEnumerable<IWordField> controls,
        IEnumerable<StructuredDocumentTag> documentTags)
    {
        var plainTextTags = documentTags.Where(x => x.SdtType == SdtType.PlainText);
        var plainTextWordFields =
            controls.Where(x => x is PlainTextWordField).Cast<PlainTextWordField>();

        var filler = new TextFiller();

        filler.FillInPlainTextControls(plainTextWordFields,
            plainTextTags,
            _config.EnableFieldHighLighting ? _config.FieldHighLightingColor : null);
    }

    private static void FillInTableControls(Document document,
        IEnumerable<IWordField> controls,
        IEnumerable<StructuredDocumentTag> documentTags)
    {
        // Only tags with a table as a direct child count, and only that first table is filled.
        var tableTags = documentTags.Where(x => x.GetChildNodes(NodeType.Table, false).Any());
        var tableWordFields = controls.Where(x => x is TableWordField).Cast<TableWordField>().ToList();
        var filler = new TableFiller();

        foreach (var tableTag in tableTags)
        {
            // When several table fields share a title, the first one is used.
            var tableWordField = tableWordFields.FirstOrDefault(x => x.Title == tableTag.Title);
            var tableObject = tableTag.GetChildNodes(NodeType.Table, false).FirstOrDefault() as Table;

            if (tableWordField != null && tableObject != null)
            {
                filler.FillInTableControl(document, tableObject, tableWordField);
            }
        }
    }

    private static void FillInDualRichTextControls(Document document,
        IEnumerable<IWordField> controls,
        IEnumerable<StructuredDocumentTag> documentTags)
    {
        var dualRichTextFields =
            controls.Where(x => x is DualStateRichTextWordField).Cast<DualStateRichTextWordField>();

        var filler = new TextFiller();
        filler.FillInDualRichTextControls(document, dualRichTextFields, documentTags);
    }

    private void FillInRichTextControls(Document document,
        IEnumerable<IWordField> wordFields,
        IEnumerable<StructuredDocumentTag> documentTags)
    {
        var richTags = documentTags.Where(x => x.SdtType == SdtType.RichText);
        var richTextFields = wordFields
            .Where(x => x is RichTextWordField).Cast<RichTextWordField>().ToList();

        // Returns early when there are no rich text fields, so no DocumentBuilder is created.
        if (richTextFields.IsEmpty())
        {
            return;
        }

        var filler = new TextFiller();

        filler.FillInRichTextControls(document,
            richTextFields,
            richTags,
            _config.EnableFieldHighLighting ? _config.FieldHighLightingColor : null);
    }
}
