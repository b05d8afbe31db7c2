/*
 * Query type with no parameters for searching document types.
 */
namespace Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;

public class SearchDocumentTypesQueryViewDTO : QueryViewDTO
{
}
