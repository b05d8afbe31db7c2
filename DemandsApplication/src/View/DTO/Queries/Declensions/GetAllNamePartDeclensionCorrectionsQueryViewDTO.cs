/*
 * A query type with no fields beyond QueryViewDTO.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetAllNamePartDeclensionCorrectionsQueryViewDTO : QueryViewDTO
{
}
