/*
 * Converts a PDF stream to PDF/A-1a with Aspose.Pdf and deletes objects that fail conversion. If
 * conversion fails, it throws an exception with the XML conversion log stored in Data.
 */
using Aspose.Pdf;
using System.Text;

namespace Demands.Printing.Specifications;

internal class PdfSpecificationConverter : IPdfSpecificationConverter
{
    public Stream ToPdfA1(Stream pdfStream)
    {
        using Document document = new Document(pdfStream);
        // Convert writes its conversion log into this stream, not the PDF. The document itself is
        // converted in place and saved afterwards.
        MemoryStream memoryStream = new MemoryStream();
        if (!document.Convert(memoryStream, PdfFormat.PDF_A_1A, ConvertErrorAction.Delete))
        {
            memoryStream.Seek(0L, SeekOrigin.Begin);
            string xmlLog = new StreamReader(memoryStream, Encoding.UTF8).ReadToEnd();
            throw new Exception("Ошибка при конвертации документа в Pdf-A-1A. Лог смотри в Exception.Data[XmlLog]")
            {
                Data = { { "XmlLog", xmlLog } }
            };
        }
        // The result is a new MemoryStream rewound to position 0 and owned by the caller. The
        // input stream is not disposed here.
        MemoryStream memoryStream2 = new MemoryStream();
        document.Save(memoryStream2);
        memoryStream2.Seek(0L, SeekOrigin.Begin);
        return memoryStream2;
    }
}
