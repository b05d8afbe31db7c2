// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class SaveFacsimileRequest
{
    public Person Person { get; set; }

    public FacsimileValueType ValueType { get; set; }

    public byte[] Value { get; set; }

    public double Baseline { get; set; }

    public double Height { get; set; }

    public double Width { get; set; }
}
