/*
 * Turns raw comment text into HTML: blank input gives an empty string, otherwise the text is
 * escaped, links to the document's references are inserted, and the result is sanitized.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services;

public sealed class DocumentCommentFormatter : IDocumentCommentFormatter
{
    private IDocumentTextFormatter _textFormatter;

    private IHtmlSanitizer _sanitizer;

    public DocumentCommentFormatter(IDocumentTextFormatter textFormatter, IHtmlSanitizer sanitizer)
    {
        _textFormatter = textFormatter;
        _sanitizer = sanitizer;
    }

    public string Process(string text, Document document)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }

        // Escaping first makes user-typed markup plain text, so links added by the formatter are
        // the markup passed on to Sanitize.
        var formatted = _textFormatter.FormatLinkedDocuments(
            text: _sanitizer.EscapeHtml(text), 
            documents: document.GetReferences(),
            currentDocumentId: document.Id);

        return _sanitizer.Sanitize(formatted);
    }
}
