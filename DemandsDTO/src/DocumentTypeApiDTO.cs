/*
 * A document type as the API shows it: two names, a description and category text.
 */
namespace Demands.DTO;

public class DocumentTypeApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    public string Description { get; set; }

    public string Category { get; set; }
}
