/*
 * Contract that converts a PDF stream into a PDF/A-1 stream.
 */
using Aspose.Pdf;
using System.IO;

namespace Demands.Printing.Specifications;

internal interface IPdfSpecificationConverter
{
    Stream ToPdfA1(Stream pdfStream);
}
