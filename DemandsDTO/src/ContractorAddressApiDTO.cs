/*
 * A contractor's postal address in the public API, held as separate text parts from country down
 * to house.
 */
namespace Demands.DTO;

public class ContractorAddressApiDTO : ApiDTO
{
    public string Country { get; set; }

    public string ZipCode { get; set; }

    public string Region { get; set; }

    public string Locality { get; set; }

    public string Street { get; set; }

    public string House { get; set; }
}
