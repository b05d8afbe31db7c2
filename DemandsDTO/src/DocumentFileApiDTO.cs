namespace Demands.DTO;

/// <summary>
/// The printed document (PDF bytes) with the places of its signatures.
/// </summary>
public class DocumentFileApiDTO : ApiDTO
{
    public byte[] Value { get; set; }

    public SignatureRegionApiDTO[] SignatureRegions { get; set; } = Array.Empty<SignatureRegionApiDTO>();
}
