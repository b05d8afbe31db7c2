/*
 * Carries only ProfileId, and RequestName returns this class name as the request name.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Search;

public class GetSearchQuerySettingsQueryViewDTO : QueryViewDTO
{
}
