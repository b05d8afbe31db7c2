namespace Demands.Application.View.DTO.Queries;

/// <summary>The edit form of a new document made from a stored one (the prototype, DocumentId).</summary>
public class GetPrototypeBlankQueryViewDTO : DocumentQueryViewDTO
{
}
