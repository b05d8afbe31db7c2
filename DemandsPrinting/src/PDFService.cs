/*
 * Converts attachments of several kinds into PDF and merges them, using the Aspose libraries for
 * Word, Excel, imaging and PDF work. Attachments are sorted by extension into byte lists. Text and
 * image files go straight onto one shared document; the rest are converted one per stream and
 * joined by ConcatenatePdfFiles in a fixed order. Heavy library calls run through ExecuteSafely,
 * which enforces config.FileConversionTimeout and throws FileConversionException when it is
 * exceeded. ConvertToPdf handles a single file and rewraps that exception with the file name.
 */
using Aspose.Pdf;
using Aspose.Pdf.Facades;
using Aspose.Words;
using Aspose.Imaging;
using Aspose.Imaging.FileFormats.Tiff;
using Aspose.Imaging.ImageOptions;
using Aspose.Cells;
using Aspose.Cells.Tables;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Services.Attachments;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using Document = Aspose.Pdf.Document;
using Image = Aspose.Imaging.Image;
using PdfSaveOptions = Aspose.Cells.PdfSaveOptions;
using Color = System.Drawing.Color;
using FontStyle = Aspose.Pdf.Facades.FontStyle;
using HorizontalAlignment = Aspose.Pdf.HorizontalAlignment;

namespace Demands.Printing;

internal sealed partial class PDFService : IFileConverter
{
    private readonly DemandsConfiguration config;

    /// <summary>
    /// Union removes duplicates, so an extension listed in two groups appears once.
    /// </summary>
    private static readonly string[] ConvertibleToPdfExtensions =
    [
        .. AttachmentExtensions.WordExtensions.Union(AttachmentExtensions.ExcelExtensions).Union(AttachmentExtensions.ImageExtensions).Union(AttachmentExtensions.TextExtensions).Union(AttachmentExtensions.XmlExtensions)
    ];


    public PDFService(DemandsConfiguration config)
    {
        this.config = config;
    }
    
    private static Document CreateEmptyPdf()
    {
        // Only top, left and right margins are set; the wide left margin of 75 differs from the
        // other two.
        return new Document
        {
            PageInfo = { Margin = { Top = 25, Left = 75, Right = 25 } }
        };
    }

    public byte[] AddAttachments(Stream pdfStream, IEnumerable<AttachmentFile> attachments, string documentNumber, string footer = null)
    {
        using var outputStream = new MemoryStream();
        // A null result means no attachment produced any page, so the input PDF is returned
        // unchanged as bytes.
        MemoryStream attachmentsStream = InternalAddAttachments(null, attachments, documentNumber, footer);

        if (attachmentsStream == null)
            return pdfStream.ReadFully();

        // The original PDF comes first and the attachments follow. ConcatenatePdfFiles closes both
        // input streams, including the caller's.
        ConcatenatePdfFiles([ pdfStream, attachmentsStream ], outputStream);
        return outputStream.ToArray();
    }

    /// <summary>
    /// pdf may be null on entry; a shared document is then created only when the first text or
    /// image attachment needs it. Returns null when nothing was produced.
    /// </summary>
    internal MemoryStream InternalAddAttachments(
        Document pdf,
        IEnumerable<AttachmentFile> attachments, 
        string documentNumber = null, 
        string footer = null)
    {
        var docFiles = new List<byte[]>();
        var excelFiles = new List<byte[]>();
        var tiffFiles = new List<byte[]>();
        var txtFiles = new List<byte[]>();
        var pdfDocuments = new List<byte[]>();
        var xmlFiles = new List<byte[]>();

        foreach (var attachment in attachments)
        {
            // Null entries are skipped rather than failing the whole batch.
            if (attachment is null)
                continue;
            
            // Disposes each attachment's stream at the end of its own iteration, after its bytes
            // are read.
            using var _ = attachment.FileStream;
            
            string fileExtension = Path.GetExtension(attachment.FileName);
            
            // The TIFF check comes before any other, so TIFF files go to the multi-frame converter
            // instead of the single-image page path.
            if (fileExtension.IsTiff())
                tiffFiles.Add(attachment.FileStream.ReadFully());
            
            else if (fileExtension.IsWordDocument())
                docFiles.Add(attachment.FileStream.ReadFully());
            
            else if (fileExtension.IsExcelDocument())
                excelFiles.Add(attachment.FileStream.ReadFully());
            
            else if (fileExtension.IsPdfDocument())
            {
                pdfDocuments.Add(attachment.FileStream.ReadFully());
            }
            else if (fileExtension.IsXml())
                xmlFiles.Add(attachment.FileStream.ReadFully());
            
            else
            {
                var created = pdf is null;
                pdf ??= CreateEmptyPdf();

                // An extension that is neither text nor image adds no page: that attachment is
                // left out, and a shared document made for it alone is dropped.
                if (!pdf.TryAddFileContentPage(fileExtension, attachment.FileStream.ReadFully(), documentNumber) && created)
                    pdf = null;
            }
        }

        // When only text and image attachments were seen, the shared document alone is the result
        // and no merge is needed.
        if (docFiles.IsEmpty() && excelFiles.IsEmpty() && pdfDocuments.IsEmpty() && tiffFiles.IsEmpty() && xmlFiles.IsEmpty())
        {
            var stream = new MemoryStream();

            if (pdf is null)
                return null;

            pdf.Save(stream);

            return stream;
        }

        using var pdfStream = new MemoryStream();
        MemoryStream memoryStream = null;

        // The shared document is saved first, then handed to MergeFiles to be placed ahead of
        // every converted file.
        if (pdf is not null)
        {
            pdf.Save(pdfStream);
            memoryStream = pdfStream;
        }

        var outputStream = new MemoryStream();
        MergeFiles(docFiles, excelFiles, tiffFiles, pdfDocuments, txtFiles, xmlFiles, memoryStream, outputStream, footer);
        return outputStream;
    }
    
    
    
    /// <summary>
    /// Streams are collected in this order: the pdf argument, then Word, Excel, TIFF, XML and
    /// finally the original PDF attachments. The pdf argument is inserted at index 0 after the
    /// other conversions.
    /// </summary>
    private void MergeFiles(IEnumerable<byte[]> docFiles, IEnumerable<byte[]> excelFiles, IEnumerable<byte[]> tiffFiles, IEnumerable<byte[]> pdfDocuments, IEnumerable<byte[]> txtFiles, IEnumerable<byte[]> xmlFiles, Stream pdf, Stream outputStream, string footer = null)
    {
        var fileStreams = new List<Stream>();

        ConvertDocFilesToPdfFiles(docFiles, fileStreams, footer);
        ConvertExcelFilesToPdfFiles(excelFiles, fileStreams, footer);
        ConvertTiffFilesToPdfFiles(tiffFiles, fileStreams, footer);
        ConvertTxtFilesToPdfFiles(txtFiles, fileStreams, footer);
        ConvertXmlFilesToPdfFiles(xmlFiles, fileStreams);
        
        AddPdfFiles(pdfDocuments, fileStreams);

        if (pdf is not null)
            fileStreams.Insert(0, pdf);
        
        ConcatenatePdfFiles([ ..fileStreams ], outputStream);
    }

    internal static void ConcatenatePdfFiles(Stream[] inputStreams, Stream outputStream)
    {
        var fileEditor = new PdfFileEditor();
        fileEditor.Concatenate(inputStreams, outputStream);
        
        // Closes every input after concatenating, so callers must not reuse the streams they pass
        // in.
        inputStreams.ForEach(stream => stream.Close());
    }

    private void ConvertTxtFilesToPdfFiles(IEnumerable<byte[]> txtFiles, List<Stream> streamList, string footer = null)
    {
        foreach (byte[] txtBytes in txtFiles)
        {
            using var txtStream = new MemoryStream(txtBytes);
            var saveStream = ConvertTxtToPdf(txtStream);
        }
    }

    private void ConvertDocFilesToPdfFiles(IEnumerable<byte[]> docFiles, List<Stream> streamList, string footer = null)
    {
        foreach (byte[] docFile in docFiles)
        {
            // A timeout throws out of ExecuteSafely, which stops the loop before this stream is
            // added.
            MemoryStream saveStream = new MemoryStream();
            ExecuteSafely(() => 
            {
                using (MemoryStream ms = new MemoryStream(docFile))
                {
                    var document = new Aspose.Words.Document(ms);
                    if (!string.IsNullOrWhiteSpace(footer))
                    {
                        DocumentBuilder builder = new DocumentBuilder(document);
                        // The footer text is written into the primary footer of the document's
                        // sections. UpdateFields then refreshes any fields before the save to PDF.
                        builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.FooterPrimary);
                        builder.Write(footer);
                        document.UpdateFields();
                    }

                    document.Save(saveStream, Aspose.Words.SaveFormat.Pdf);
                }
            });
            streamList.Add(saveStream);
        }
    }

    private void ConvertXmlFilesToPdfFiles(IEnumerable<byte[]> xmlFiles, List<Stream> streamList)
    {
        foreach (byte[] fileData in xmlFiles)
        {
            var saveStream = ConvertXmlToPdf(fileData);
            streamList.Add(saveStream);
        }
    }
    
    private void ConvertTiffFilesToPdfFiles(IEnumerable<byte[]> tiffFiles, List<Stream> streamList, string footer)
    {
        foreach (byte[] file in tiffFiles)
        {
            Stream saveStream = null;
            ExecuteSafely(() => 
            {
                using var fileStream = new MemoryStream(file);
                saveStream = ConvertTiffToPdf(fileStream);
            });

            // A TIFF whose conversion left no stream is skipped instead of adding a null to the
            // merge.
            if (saveStream is not null)
                streamList.Add(saveStream);
        }
    }

    private Stream ConvertTiffToPdf(Stream tiffStream)
    {
        using var image = Image.Load(tiffStream);
        // The cast needs a real TIFF; the PDF keeps the image's own horizontal and vertical
        // resolution.
        var tiff = (TiffImage)image;
        var imageOptions = new PdfOptions
        {
            ResolutionSettings = new ResolutionSetting(tiff.HorizontalResolution, tiff.VerticalResolution)
        };
        
        var pdfStream = new MemoryStream();
        image.Save(pdfStream, imageOptions);
        
        // Rewinds the stream so the concatenation step reads it from the first byte.
        pdfStream.Seek(0, SeekOrigin.Begin);
        
        return pdfStream;
    }

    private void ConvertExcelFilesToPdfFiles(IEnumerable<byte[]> excelFiles, List<Stream> streamList,
        string footer = null)
    {
        foreach (var excelFile in excelFiles)
        {
            using var ms = new MemoryStream(excelFile);
            var saveStream = new MemoryStream();
            // The workbook is loaded under the timeout and disposed at the end of the iteration.
            using var wb = ExecuteSafely(() => new Workbook(ms));
            
            if (!string.IsNullOrWhiteSpace(footer))
            {
                foreach (var worksheet in wb.Worksheets)
                {
                    // In the Excel footer codes, the font name and size 14 prefix the text in the
                    // left footer section, index 0.
                    worksheet.PageSetup.SetFooter(0, "&\"Times New Roman\"&14 " + footer);
                    worksheet.PageSetup.FooterMargin = 0;
                    // Both fit limits are set to the count of horizontal page breaks in the sheet.
                    worksheet.PageSetup.FitToPagesTall = worksheet.HorizontalPageBreaks.Count;
                    worksheet.PageSetup.FitToPagesWide = worksheet.HorizontalPageBreaks.Count;
                }
            }
            foreach (var worksheet in wb.Worksheets)
            {
                foreach (var tables in worksheet.ListObjects)
                {
                    // Table styles are cleared on every sheet, whether or not a footer is given.
                    tables.TableStyleType = TableStyleType.None;
                }
            }
            
            ExecuteSafely(() => wb.Save(saveStream,
                                        new PdfSaveOptions
                                        {
                                            AllColumnsInOnePagePerSheet = true,
                                            OnePagePerSheet = true
                                        }));
            streamList.Add(saveStream);
        }
    }
    
    private void AddPdfFiles(IEnumerable<byte[]> pdfFiles, List<Stream> streamList)
    {
        foreach (var pdfFile in pdfFiles)
        {
            using var ms = new MemoryStream(pdfFile);
            var saveStream = new MemoryStream();
            using var pdf = ExecuteSafely(() => new Document(ms));
            
            foreach (var page in pdf.Pages)
            {
                // Adds one centred Times Bold stamp of size 14 to each page before the PDF is
                // saved again.
                var ts = new TextStamp(new FormattedText("", Color.Black, FontStyle.TimesBold, EncodingType.Cp1251, false, 14));
                ts.TextAlignment = HorizontalAlignment.Center;
                ts.HorizontalAlignment = HorizontalAlignment.Center;
                page.AddStamp(ts);
            }
            
            ExecuteSafely(() => pdf.Save(saveStream));
            streamList.Add(saveStream);
        }
    }

    public string[] GetConvertibleExtensions()
    {
        return ConvertibleToPdfExtensions;
    }

    /// <summary>
    /// Non-PDF attachments report 0 pages; only PDFs are opened to count their pages.
    /// </summary>
    public int GetPfdPageCount(AttachmentFile attachment)
    {
        if (!attachment.IsPdfDocument())
            return 0;
        
        var document = new Document(attachment.FileStream);
        return document.Pages.Count;
    }
    
    private Stream ConvertImageToPdf(Stream file)
    {
        var outputStream = new MemoryStream();
        var pdf = new Document();

        ExecuteSafely(() => 
            { 
                pdf.AddImagePage(file.ReadFully()); 
                pdf.Save(outputStream); 
                // The document is disposed inside the timed action, after its bytes are in
                // outputStream.
                pdf.Dispose(); 
            });


        return outputStream;
    }

    private Stream ConvertTxtToPdf(Stream file)
    {
        var outputStream = new MemoryStream();
        var pdf = new Document();

        ExecuteSafely(() => 
            { 
                pdf.AddTxtPage(file.ReadFully()); 
                pdf.Save(outputStream); 
                pdf.Dispose(); 
            });

        return outputStream;
    }

    private MemoryStream ConvertXmlToPdf(byte[] file)
    {
        var outputStream = new MemoryStream();
        var pdf = new Document();

        ExecuteSafely(() => 
            { 
                pdf.AddXmlPage(file); 
                pdf.Save(outputStream); 
                pdf.Dispose(); 
            });

        return outputStream;
    }

    public Stream ConvertToPdf(AttachmentFile file)
    {
        // CanConvertToPdf decides eligibility; anything it rejects fails here with
        // InvalidOperationException.
        if (!CanConvertToPdf(file))
            throw new InvalidOperationException();
        
        if (file.IsPdfDocument())
            return file.FileStream;
        
        try
        {
            return InternalConvertToPDF(file);
        }
        catch (FileConversionException ex)
        {
            // Rewraps a timeout with the file name and the configured limit, keeping the first
            // exception as the inner one.
            throw new FileConversionException($"File {file.FileName} conversion timeout exceeds ({config.FileConversionTimeout} ms)",
                config.FileConversionTimeout, 
                ex);
        }
    }
    
    
    private Stream InternalConvertToPDF(AttachmentFile file)
    {
        // This empty document is always created, so its saved form goes first in the merge.
        var pdf = CreateEmptyPdf();
        var docFiles = new List<byte[]>();
        var excelFiles = new List<byte[]>();
        var tiffFiles = new List<byte[]>();
        var pdfDocuments = new List<byte[]>();
        var txtFiles = new List<byte[]>();
        var xmlFiles = new List<byte[]>();
        
        using var _ = file.FileStream;

        if (file.IsImage())
        {
            // TIFF images go to the multi-frame converter; any other image becomes one page
            // through ConvertImageToPdf.
            if (file.IsTiff())
            {
                tiffFiles.Add(file.FileStream.ReadFully());
            }
            else
            {
                return ConvertImageToPdf(file.FileStream);
            }
        }

        if (file.IsTxt())
        {
            return ConvertTxtToPdf(file.FileStream);
        }

        
        if (file.IsWordDocument()) 
            docFiles.Add(file.FileStream.ReadFully());
            
        if (file.IsExcelDocument()) 
            excelFiles.Add(file.FileStream.ReadFully());

        if (file.IsXml())
            xmlFiles.Add(file.FileStream.ReadFully());

        
        using var pdfStream = new MemoryStream();
        MemoryStream memoryStream = null;

        if (pdf is not null)
        {
            pdf.Save(pdfStream);
            memoryStream = pdfStream;
        }

        var outputStream = new MemoryStream();
        MergeFiles(docFiles, excelFiles, tiffFiles, pdfDocuments, txtFiles, xmlFiles, memoryStream, outputStream);
        return outputStream;
    }
    
    /// <summary>
    /// Runs the action on the thread pool and waits up to config.FileConversionTimeout ms. If it
    /// has not finished by then, FileConversionException is thrown. An exception inside the action
    /// comes out of Wait wrapped in an AggregateException.
    /// </summary>
    private void ExecuteSafely(Action action)
    {
        var task = Task.Run(action);
        task.Wait(config.FileConversionTimeout);
        if (!task.IsCompleted)
        {
            throw new FileConversionException(config.FileConversionTimeout);
        }
    }
    
    /// <summary>
    /// Same timeout rule as the Action overload; the value is read from Result only after the task
    /// has completed.
    /// </summary>
    private T ExecuteSafely<T>(Func<T> func)
    {
        var task = Task.Run(func);
        task.Wait(config.FileConversionTimeout);
        if (!task.IsCompleted)
        {
            throw new FileConversionException(config.FileConversionTimeout);
        }

        return task.Result;
    }
}
