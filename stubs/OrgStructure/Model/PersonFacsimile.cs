// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// Image of a person's handwritten signature and where it sits on the line.
/// </summary>
public class PersonFacsimile
{
    public FacsimileValueType ValueType { get; init; }

    public byte[] Value { get; init; }

    public double Width { get; init; }

    public double Height { get; init; }

    public double Baseline { get; init; }
}
