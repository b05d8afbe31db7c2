namespace Demands.Core.Model.Contractors;

/// <summary>A way to reach a contractor or its representative; Type is "phone" or "email".</summary>
public class ContractorContact
{
    public ContractorContact()
    {
    }

    public ContractorContact(string type, string value)
    {
        Type = type;
        Value = value;
    }

    public string Type { get; set; }

    public string Value { get; set; }

    public override string ToString() => $"{Type}: {Value}";
}
