/*
 * Query with no parameters; its type alone identifies the facsimile request.
 */
namespace Demands.Application.View.DTO.Queries.Facsimiles;

public class GetFacsimileQueryViewDTO : QueryViewDTO
{
}
