namespace Demands.DTO;

/// <summary>
/// A contractor (counterparty) in the public API.
/// </summary>
public class ContractorApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public Guid? ModelId { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    public string TaxpayerIdentificationNumber { get; set; }

    /// <summary>Identifier of the contractor in the master data system; not filled by the server.</summary>
    public Guid? ContractorGlobalId { get; set; }

    public ContractorAddressApiDTO Address { get; set; }
}
