namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A document named by its identifier and number.
/// </summary>
public class DocumentInfoApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Number { get; set; }
}
