using Demands.Core.Model;
using Demands.Core.Model.Extensions;

namespace Demands.Printing;

internal sealed partial class PDFService
{
    /// <summary>A PDF already, or of a format listed as convertible (told by the file name's extension).</summary>
    public bool CanConvertToPdf(IAttachment file)
    {
        var fileName = file?.FileName;
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return false;
        }

        return fileName.IsPdfDocument()
               || ConvertibleToPdfExtensions.Contains(Path.GetExtension(fileName).ToLowerInvariant());
    }
}
