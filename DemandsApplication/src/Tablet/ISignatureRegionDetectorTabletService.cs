/*
 * Detects signature regions in a PDF stream, returning them as tablet DTOs.
 */
using System.Collections.Generic;
using System.IO;
using Demands.Tablet.DTO;

namespace Demands.Application.Tablet
{
    public interface ISignatureRegionDetectorTabletService
    {
        List<SignatureRegionTabletDTO> GetFromPDF(Stream pdf);
    }
}
