/*
 * Adds no members to TokenViewDTO, giving org group components their own token type.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgTokenViewDTO : TokenViewDTO
{

}
