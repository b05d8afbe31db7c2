// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class RemoveFacsimileRequest
{
    public Person Person { get; set; }

    public FacsimileValueType ValueType { get; set; }
}
