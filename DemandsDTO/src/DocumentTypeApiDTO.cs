namespace Demands.DTO;

public class DocumentTypeApiDTO : ApiDTO
{
    public Guid Id { get; set; }
}
