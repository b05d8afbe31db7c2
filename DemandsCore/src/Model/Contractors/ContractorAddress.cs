namespace Demands.Core.Model.Contractors;

public class ContractorAddress
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public string Country { get; set; }

    public string ZipCode { get; set; }

    public string Region { get; set; }

    public string Locality { get; set; }

    public string Street { get; set; }

    public string House { get; set; }

    /// <summary>The filled parts joined by commas, from zip code to house: "123456, Россия, Москва, ул. Ленина, 1".</summary>
    public string ToDisplayString()
        => string.Join(", ", new[] { ZipCode, Country, Region, Locality, Street, House }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));

    public override string ToString() => ToDisplayString();
}
