/*
 * Removes JavaScript from PDF attachments before they are stored; other file types pass through
 * unchanged. It first tries the library's JavaScript stripper. If that throws, it walks the
 * document by hand and clears every JavaScript action it knows about at document, page, annotation
 * and form-field level. Either path replaces the file's stream with a new MemoryStream holding the
 * cleaned PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Pdf;
using Aspose.Pdf.Annotations;
using Aspose.Pdf.Facades;
using Aspose.Pdf.Forms;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Services.Attachments;
using Microsoft.Extensions.Logging;

namespace Demands.Printing
{
    public class FileSanitizer : IFileSanitizer
    {
        private readonly ILogger<FileSanitizer> _logger;

        public FileSanitizer(ILogger<FileSanitizer> logger)
        {
            _logger = logger;
        }

        public void Sanitize(AttachmentFile file)
        {
            if (file.IsPdfDocument())
                SanitizePDF(file);
        }

        private void SanitizePDF(AttachmentFile file)
        {
            // The manual walk runs only when the stripper fails.
            if (TrySanitizeWithStripper(file))
                return;
            SanitizeManually(file);
        }

        /// <summary>
        /// Writes the stripped PDF to a new stream and rewinds it before swapping it into the file.
        /// </summary>
        private bool TrySanitizeWithStripper(AttachmentFile file)
        {
            try
            {
                var sanitizedDocStream = new MemoryStream();
                PdfJavaScriptStripper stripper = new PdfJavaScriptStripper();
                stripper.Strip(file.FileStream, sanitizedDocStream);
                sanitizedDocStream.Seek(0, SeekOrigin.Begin);
                file.FileStream = sanitizedDocStream;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Sanitize pdf failure");
                // Rewinds the original stream so the manual pass reads the document from its start
                // after a partial read.
                file.FileStream.Seek(0, SeekOrigin.Begin);
                return false;
            }
            return true;
        }

        private void SanitizeManually(AttachmentFile file)
        {
            using var doc = new Document(file.FileStream);
            // Drops the document-level JavaScript entries by name.
            foreach (var key in doc.JavaScript.Keys)
            {
                doc.JavaScript.Remove(key);
            }

            // Order is document actions, then each page with its annotations, then form fields.
            SanitizeDocumentActions(doc);

            foreach (var page in doc.Pages)
            {
                SanitizePageActions(page);
            }

            foreach (var field in doc.Form.Fields)
            {
                SanitizeFieldActions(field);
            }

            // The cleaned document is saved to a new stream, which replaces the file's stream.
            var sanitizedDocStream = new MemoryStream();
            doc.Save(sanitizedDocStream, SaveFormat.Pdf);
            file.FileStream = sanitizedDocStream;
        }

        /// <summary>
        /// Each document event slot is cleared only when it holds a JavascriptAction; other action
        /// types are kept.
        /// </summary>
        private void SanitizeDocumentActions(Document doc)
        {
            if (doc.OpenAction is JavascriptAction)
                doc.OpenAction = null;

            if (doc.Actions.AfterPrinting is JavascriptAction)
                doc.Actions.AfterPrinting = null;

            if (doc.Actions.BeforePrinting is JavascriptAction)
                doc.Actions.BeforePrinting = null;

            if (doc.Actions.BeforeClosing is JavascriptAction)
                doc.Actions.BeforeClosing = null;

            if (doc.Actions.AfterSaving is JavascriptAction)
                doc.Actions.AfterSaving = null;

            if (doc.Actions.BeforeSaving is JavascriptAction)
                doc.Actions.BeforeSaving = null;
        }

        private void SanitizePageActions(Page page)
        {
            if (page.Actions.OnClose is JavascriptAction)
                page.Actions.OnClose = null;

            if (page.Actions.OnOpen is JavascriptAction)
                page.Actions.OnOpen = null;

            foreach (var annotation in page.Annotations)
            {
                SanitizeAnnotationActions(annotation);
            }
        }

        private void SanitizeAnnotationActions(Annotation annotation)
        {
            SanitizePdfActionCollection(annotation.Actions);

            // A link's main Action is a separate property from its Actions collection, so it is
            // checked on its own.
            if (annotation is LinkAnnotation linkAnnotation && linkAnnotation.Action is JavascriptAction)
                linkAnnotation.Action = null;
        }

        /// <summary>
        /// A field is itself a widget annotation; iterating it yields its child widgets, which are
        /// cleaned the same way.
        /// </summary>
        private void SanitizeFieldActions(Field field)
        {
            SanitizeWidgetAnnotationActions(field);
            foreach (WidgetAnnotation widgetAnnotationOfField in field)
            {
                SanitizeWidgetAnnotationActions(widgetAnnotationOfField);
            }
        }

        /// <summary>
        /// Clears every widget event slot, from activation to mouse release, that holds a
        /// JavascriptAction.
        /// </summary>
        private void SanitizeWidgetAnnotationActions(WidgetAnnotation widgetAnnotation)
        {
            if (widgetAnnotation.OnActivated is JavascriptAction)
                widgetAnnotation.OnActivated = null;

            if (widgetAnnotation.Actions.OnCalculate is JavascriptAction)
                widgetAnnotation.Actions.OnCalculate = null;

            if (widgetAnnotation.Actions.OnEnter is JavascriptAction)
                widgetAnnotation.Actions.OnEnter = null;

            if (widgetAnnotation.Actions.OnExit is JavascriptAction)
                widgetAnnotation.Actions.OnExit = null;

            if (widgetAnnotation.Actions.OnFormat is JavascriptAction)
                widgetAnnotation.Actions.OnFormat = null;

            if (widgetAnnotation.Actions.OnValidate is JavascriptAction)
                widgetAnnotation.Actions.OnValidate = null;

            if (widgetAnnotation.Actions.OnClosePage is JavascriptAction)
                widgetAnnotation.Actions.OnClosePage = null;

            if (widgetAnnotation.Actions.OnHidePage is JavascriptAction)
                widgetAnnotation.Actions.OnHidePage = null;

            if (widgetAnnotation.Actions.OnLostFocus is JavascriptAction)
                widgetAnnotation.Actions.OnLostFocus = null;

            if (widgetAnnotation.Actions.OnModifyCharacter is JavascriptAction)
                widgetAnnotation.Actions.OnModifyCharacter = null;

            if (widgetAnnotation.Actions.OnOpenPage is JavascriptAction)
                widgetAnnotation.Actions.OnOpenPage = null;

            if (widgetAnnotation.Actions.OnReceiveFocus is JavascriptAction)
                widgetAnnotation.Actions.OnReceiveFocus = null;

            if (widgetAnnotation.Actions.OnShowPage is JavascriptAction)
                widgetAnnotation.Actions.OnShowPage = null;

            if (widgetAnnotation.Actions.OnPressMouseBtn is JavascriptAction)
                widgetAnnotation.Actions.OnPressMouseBtn = null;

            if (widgetAnnotation.Actions.OnReleaseMouseBtn is JavascriptAction)
                widgetAnnotation.Actions.OnReleaseMouseBtn = null;
        }

        private void SanitizePdfActionCollection(PdfActionCollection collection)
        {
            for (int i = 0; i < collection.Count; ++i)
            {
                if (collection[i] is JavascriptAction)
                {
                    collection.Delete(i);
                    // After a deletion the following items shift down one position, so the index
                    // is stepped back to check the item now at this position. Without this, two
                    // adjacent JavaScript actions would leave the second one in place.
                    --i;
                }
            }
        }
    }
}
