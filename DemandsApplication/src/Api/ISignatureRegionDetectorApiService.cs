/*
 * Detects signature regions in a PDF stream, returning them as API DTOs.
 */
using System.Collections.Generic;
using System.IO;
using Demands.DTO;

namespace Demands.Application.Api
{
    public interface ISignatureRegionDetectorApiService
    {
        List<SignatureRegionApiDTO> GetFromPDF(Stream pdf);
    }
}
