namespace Demands.Core.Model.Documents;

/// <summary>Somebody outside the system who signs the paper copy of a document by hand.</summary>
public class WetSignatureApprover
{
    public string Organization { get; set; }

    public string Post { get; set; }

    public string LastName { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }

    public override string ToString() => string.Join(" ", new[] { LastName, FirstName, MiddleName }.Where(x => !string.IsNullOrWhiteSpace(x)));
}
