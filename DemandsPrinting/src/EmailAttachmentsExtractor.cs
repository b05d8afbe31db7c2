/*
 * Splits a saved email message into files: one in-memory copy per attachment, plus a PDF of the
 * message itself. The message is rendered to HTML and given a style block and a header showing
 * date, sender, subject and attachment names. The HTML is then converted to PDF. The message is
 * disposed before returning, so each attachment's content is copied out first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model;
using Demands.Printing.DinkToDPF;
using Demands.Services.Attachments;
using Aspose.Email;
using Demands.Services.Templates;


namespace Demands.Printing
{
    internal sealed class EmailAttachmentsExtractor : IEmailAttachmentsExtractor
    {
        private readonly EmailHtmlToPDFConverter _htmlToPdfConverter;
        /// <summary>
        /// Base name of the PDF made from the message body; the .pdf extension is appended when the
        /// file is built.
        /// </summary>
        public const string ExtractedPdfFileName = "Электронное письмо";

        public EmailAttachmentsExtractor(EmailHtmlToPDFConverter htmlToPdfConverter)
        {
            _htmlToPdfConverter = htmlToPdfConverter;
        }

        /// <summary>
        /// Work is synchronous, and the list is returned as a completed task. Cancellation is
        /// checked before each attachment and again before rendering the body.
        /// </summary>
        public Task<List<AttachmentFile>> GetEmailAttachments(Stream stream, CancellationToken ct)
        {
            using var mailMessage = MailMessage.Load(stream);

            List<AttachmentFile> res = new List<AttachmentFile>();

            foreach (var email in mailMessage.Attachments)
            {
                ct.ThrowIfCancellationRequested();

                // Copies the content into a stream owned by the result and rewinds it so readers
                // start at the beginning.
                var file = new MemoryStream();
                email.ContentStream.CopyTo(file);
                file.Position = 0;

                var attachmentFile = new AttachmentFile
                {
                    FileName = email.Name,
                    FileStream = file
                };
                res.Add(attachmentFile);
            }

            ct.ThrowIfCancellationRequested();
            var emailBody = GetEmailBody(mailMessage);

            // The body PDF is skipped when the HTML had no html tag (null) or when the conversion
            // produced zero bytes.
            if (emailBody != null && emailBody.FileSize != 0)
            {
                res.Add(emailBody);
            }

            return res.AsTask();
        }

        /// <summary>
        /// Returns null if the rendered HTML has neither a head section nor an html start tag.
        /// </summary>
        private AttachmentFile GetEmailBody(MailMessage mailMessage)
        {
            using var ms = new MemoryStream();

            mailMessage.Save(ms, new HtmlSaveOptions
            {
                HtmlFormatOptions = HtmlFormatOptions.RenderCalendarEvent
            });
            ms.Position = 0;

            //Расчитывал, что буду иметь дело с исходным Bodyю Но письмо кодируется по другому
            var text = mailMessage.PreferredTextEncoding.GetString(ms.ToArray());

            // Style and header insertion need a head element. When it is missing, one declaring
            // the message's encoding is inserted right after the opening html tag.
            var headEndIndex = text.IndexOf("</head>");

            if (headEndIndex == -1)
            {
                var htmlTag = HtmlStartTagRegex.Match(text);

                if (htmlTag.Success == false)
                {
                    return null;
                }

                var positionToPlaceHeadTag = htmlTag.Index + htmlTag.Length;

                text = text.Insert(positionToPlaceHeadTag, $"<head><meta charset='{mailMessage.PreferredTextEncoding.WebName}'></head>");

                headEndIndex = text.IndexOf("</head>");
            }

            // The style block goes just before the closing head tag, so the header classes are
            // defined for the body.
            text = text.Insert(headEndIndex, _emailHeaderStyle);

            // Seven is the length of "</head>", so by default the position is just past that tag.
            // If a body tag is found, the position becomes its closing '>' instead.
            var bodyTagIndex = text.IndexOf("</head>") + 7;

            var bodyStartIndex = text.IndexOf("<body");
            if (bodyStartIndex > 0)
            {
                bodyTagIndex = text.IndexOf(">", bodyStartIndex);
            }

            // Sender, subject and attachment names are HTML-encoded so their text cannot alter the
            // markup; a missing sender yields an encoded null.
            var senderMail = System.Net.WebUtility.HtmlEncode(mailMessage.From?.Address);

            // Date is converted to the server's local time, and the month name follows the current
            // culture.
            var receiveDate = mailMessage.Date.ToLocalTime().ToString("dd MMMM yyyy HH:mm");
            var subject = System.Net.WebUtility.HtmlEncode(mailMessage.Subject);

            var headerLines = $@"
<span class='headerLineText'>{receiveDate}</span></br>
<span class='headerLineText'>{senderMail}</span></br>
<span class='headerLineBoldText'>{subject}</span></br>";

            if (mailMessage.Attachments.Count > 0)
            {
                string attachments = string.Join("; ", mailMessage.Attachments.Select(x => System.Net.WebUtility.HtmlEncode(x.Name)));

                headerLines += $"</br><span class='headerLineText'>Вложения: {attachments}</span></br>";
            }

            headerLines += "<hr class='line'/>";

            // The +1 places the header just after the '>' of the opening body tag.
            text = text.Insert(bodyTagIndex + 1, headerLines);

            var body = _htmlToPdfConverter.ConvertToPDF(text, new PdfRenderOptions());

            return new AttachmentFile($"{ExtractedPdfFileName}.pdf", body);
        }

        /// <summary>
        /// Matches the opening html tag with any attributes, in any letter case.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex HtmlStartTagRegex = new System.Text.RegularExpressions.Regex(
            @"<html[^>]*>", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>
        /// Images are made block-level; the hr and header span classes used by the inserted header
        /// are defined here.
        /// </summary>
        private static readonly string _emailHeaderStyle = @"
<style type=""text/css"">

    img
    {
        display: block;
    }

    .line
    {   
        display: block;
        border: 0;
        border-top: 1.5px solid black;
        margin: 0.5em 0;
        border-color: black;
        background-color: black;
    }

    .headerLineBoldText
    {
        display: inline;
        font-family: 'Calibri','sans-serif';
        font-weight: bold;
        margin-top: 12pt;
        margin-bottom: 12pt;
        font-size: 16pt;
    }
    .headerLineText
    {
        display: inline;
        font-family: 'Calibri','sans-serif';
        font-weight: normal;
        margin-top: 12pt;
        margin-bottom: 12pt;
        font-size: 16pt;
    }
</style>";
    }
}
