/*
 * Asks for user settings with only ProfileId. RequestName returns this class name.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Users;

public class GetUserSettingsQueryViewDTO : QueryViewDTO
{
}
