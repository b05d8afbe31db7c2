/*
 * Produces print-ready copies of a document or one of its attachments as encrypted PDFs. Every
 * page is stamped with a barcode text, built from the document number and a 16-bit signature. The
 * attachment path can also append an approval sheet. That sheet is rendered from an HTML template
 * and converted to PDF. The signature comes from XOR-folding identifier and content bytes into a
 * short. Each result is a new MemoryStream that the caller owns.
 */
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Printing.Barcodes;
using Demands.Printing.DinkToDPF;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services;
using Demands.Services.Attachments;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Demands.Core.Model.Extensions;
using Demands.Services.Templates;
using Aspose.Pdf;
using Aspose.Pdf.Facades;
using Demands.Core;

namespace Demands.Printing
{
    internal sealed class AttachmentVerifier : BaseService, IAttachmentVerifier
    {
        private readonly IHtmlToPdfConverter _htmlToPdfConverter;
        private readonly IHtmlTemplateService _templateService;
        private readonly IPdfPageStampConstructor _stampConstructor;

        public AttachmentVerifier(IHtmlToPdfConverter htmlToPdfConverter,
            IHtmlTemplateService templateService, IPdfPageStampConstructor stampConstructor)
        {
            _htmlToPdfConverter = htmlToPdfConverter;
            _templateService = templateService;
            _stampConstructor = stampConstructor;
        }

        /// <summary>
        /// Attachment path: the barcode has the form Number.Index.Signature. The approval sheet's
        /// pages are appended after the input pages, so they are stamped too.
        /// </summary>
        public async Task<Stream> GetVerifiedPDF(Core.Model.Documents.Document document, Core.Model.Attachment attachment, Stream pdfStream, bool addConfidenceSheet)
        {
            var input = new Aspose.Pdf.Document(pdfStream);
            var output = new Aspose.Pdf.Document();

            // Makes the index 1-based; an attachment missing from the list gets IndexOf -1, which
            // becomes 0.
            var attachmentIndex = document.Attachments.IndexOf(attachment) + 1;
            var confidenceDocumentSignature = BuildConfidenceAttachmentSignature(attachment);
            // X4 gives four hex digits, even for a negative short: -1 prints as FFFF.
            var confidenceDocumentSignatureString = confidenceDocumentSignature.ToString("X4");

            var barcodeText = $"{document.Number}.{attachmentIndex}.{confidenceDocumentSignatureString}";
            var pages = new List<Aspose.Pdf.Page>(input.Pages);
	        // The approval sheet is added only when the caller asks for it and the document is in
	        // one of these three states.
	        if (addConfidenceSheet && document.State.In(DocumentState.Sent, DocumentState.Signing, DocumentState.RatificationSigning))
	        {
		        var confideceSheetDto = GetConfidenceSheetDTO(document, attachment);
		        var confidenceSheetHtml = await GetConfidenceSheetHtml(confideceSheetDto);

		        var confidenceSheet = HtmlToPdf(confidenceSheetHtml);
		        pages.AddRange(confidenceSheet.Pages);
	        }

	        // Each source page is copied into the fresh output document, then stamped there, so
	        // the input document itself is not modified.
	        foreach (var p in pages)
	        {
		        var page = output.Pages.Add(p);
		        _stampConstructor.FillWithBarcodeStamp(page, barcodeText);
	        }

            // Starts from all permissions forbidden and re-enables only printing and screen-reader
            // access.
            var privilege = DocumentPrivilege.ForbidAll;
            privilege.AllowPrint = true;
            privilege.AllowScreenReaders = true;
            output.Info.Title = $"{document.Number}.pdf";
            var resultStream = new MemoryStream();
            // The user password is empty, so the file opens without a prompt. The owner password
            // is the barcode text with the dots removed, plus a fixed suffix.
            output.Encrypt("", barcodeText.Replace(".", "") + "123", privilege, CryptoAlgorithm.AESx256, false);
            output.Save(resultStream);

            return resultStream;
        }

        /// <summary>
        /// Document-only path: the barcode is Number.Signature, with no index and no approval
        /// sheet. Both Aspose documents are disposed here, and the result is returned as an already
        /// completed task.
        /// </summary>
        public Task<Stream> GetVerifiedPDF(Core.Model.Documents.Document document, Stream pdfStream)
        {
            //Меняются только настройки добавления штампов
            using var input = new Aspose.Pdf.Document(pdfStream);
            using var output = new Aspose.Pdf.Document();

            var confidenceDocumentSignature = BuildConfidenceDocumentSignature(document);
            var confidenceDocumentSignatureString = confidenceDocumentSignature.ToString("X4");

            var barcodeText = $"{document.Number}.{confidenceDocumentSignatureString}";
            var pages = new List<Aspose.Pdf.Page>(input.Pages);

	        foreach (var p in pages)
	        {
		        var page = output.Pages.Add(p);
		        _stampConstructor.FillWithBarcodeStamp(page, barcodeText);
	        }

            var privilege = DocumentPrivilege.ForbidAll;
            privilege.AllowPrint = true;
            privilege.AllowScreenReaders = true;
            output.Info.Title = $"{document.Number}.pdf";
            var resultStream = new MemoryStream();
            output.Encrypt("", barcodeText.Replace(".", "") + "123", privilege, CryptoAlgorithm.AESx256, false);
            output.Save(resultStream);

            return resultStream.AsTask<Stream>();
        }

        /// <summary>
        /// Folds the attachment Id bytes and its stored content hash into one short each, then XORs
        /// the two.
        /// </summary>
        private short BuildConfidenceAttachmentSignature(Core.Model.Attachment attachment)
        {
            var idBytesSignature = ByteArrayToShort(attachment.Id.ToByteArray());
            var fileContentSign = ByteArrayToShort(attachment.Hash);

            return (short)(idBytesSignature ^ fileContentSign);
        }

        /// <summary>
        /// Uses the document Text, not a title; a null Text is folded like an empty array, which
        /// yields 0.
        /// </summary>
        public short BuildConfidenceDocumentSignature(Core.Model.Documents.Document document)
        {
            var idBytesSignature = ByteArrayToShort(document.Id.ToByteArray());
            var titleBytesSignature = ByteArrayToShort(Encoding.UTF8.GetBytes(document.Text ?? String.Empty));

            return (short)(idBytesSignature ^ titleBytesSignature);
        }

        /// <summary>
        /// XORs consecutive big-endian byte pairs. For bytes 12 34 56, the pairs are 0x1234 and
        /// 0x5600, and the result is 0x4434. An empty array returns 0.
        /// </summary>
        private short ByteArrayToShort(byte[] bytes)
        {
            int offset = 0;

            short result = ConvertFromStart2BytesToShort(bytes, ref offset);

            while (offset < bytes.Length)
            {
                short previousSignature = ConvertFromStart2BytesToShort(bytes, ref offset);
                result = (short)(result ^ previousSignature);
            }

            return result;
        }

        /// <summary>
        /// Reads up to two bytes at startIndex and advances it past them. A lone trailing byte
        /// becomes the high byte, with a zero low byte.
        /// </summary>
        private short ConvertFromStart2BytesToShort(byte[] bytes, ref int startIndex)
        {
            short res = 0;
            if (startIndex >= bytes.Length)
            {
                return res;
            }

            // A first byte of 0x80 or more makes the short negative; the compound += below keeps
            // the arithmetic wrapped to 16 bits.
            res = (short)(bytes[startIndex] << 8);
            startIndex++;

            var isSecondElement = startIndex < bytes.Length;
            if (isSecondElement == false)
            {
                return res;
            }

            res += bytes[startIndex];
            startIndex++;

            return res;
        }

        private async Task<string> GetConfidenceSheetHtml(ConfidenceSheetDTO dto)
        {
            return await _templateService.RenderTemplateAsync("ConfidenceSheet", dto);
        }

        private Aspose.Pdf.Document HtmlToPdf(string html)
        {
            var convertedConfidence = _htmlToPdfConverter.ConvertToPDF(html, new PdfRenderOptions());

            return new Aspose.Pdf.Document(convertedConfidence);
        }

        /// <summary>
        /// Collects the signature slots from the print DTO: outer approvers, ratifier, receivers,
        /// inner chief and inner employees. Null ratifier or chief entries are skipped.
        /// </summary>
        private static ConfidenceSheetDTO GetConfidenceSheetDTO(Core.Model.Documents.Document document, Core.Model.Attachment attachment)
        {
            var printDto = document.ToPrintDTO();


            var signSlots = new List<SignatureSlotPrintDTO>();
            signSlots.AddRange(printDto.OuterApprovers);
            if(printDto.Ratifier != null)
            {
                signSlots.Add(printDto.Ratifier);
            }
            signSlots.AddRange(printDto.Receivers);
            if(printDto.InnerChief != null)
            {
                signSlots.Add(printDto.InnerChief);
            }
            signSlots.AddRange(printDto.InnerEmployees);
            
            // If the inner chief's approval slot is missing or belongs to someone other than the
            // author's appointment, a synthetic approved slot for the author is added. Its time is
            // the document creation date.
            var authorApprovementSlot = document.GetInnerChiefApprovementSlot();
            if (authorApprovementSlot is null ||
                authorApprovementSlot.Owner != document.AuthorProfile.Appointment)
            {
                var authorSlot = new ApprovementSlot()
                {
                    Owner = document.AuthorProfile.Appointment,
                    Signature = document.AuthorProfile.GetSignature(),
                    Purpose = "InnerEmployeeApproving",
                    ApprovementState = ApprovementState.Approved
                };
                var authorPrintSlot = authorSlot.ToPrintDTO();
                authorPrintSlot.Signature.Time = document.CreateDate;
                signSlots.Add(authorPrintSlot);
            }

            // Signers are ordered by signature time. The witness is the current user's real
            // employee, and the witness time is the moment the sheet is built.
            var confDoc = new ConfidenceSheetDTO()
            {
                Title = $"Лист согласования документа {document.Number}",
                Signers = signSlots.OrderBy(x => x.Signature.Time).ToArray(),
                Witness = Core.Service<Services.IUserService>.GetInstance().User.RealEmployee.ToPrintDTO(),
                WitnessTime = SystemTime.Now,
                AttachmentName = attachment.FileName,
                AttachmentHashCode = Convert.ToBase64String(attachment.Hash)
            };
            return confDoc;
        }
    }
}
