// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class FacsimileDTO
{
    /// <summary>Name of a <c>FacsimileValueType</c>; "Default" when not given.</summary>
    public string ValueType { get; set; }
    /// <summary>The image, base64 in JSON.</summary>
    public byte[] Value { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public double Baseline { get; set; }
}
