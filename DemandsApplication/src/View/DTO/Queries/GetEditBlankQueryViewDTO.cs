/*
 * Adds no members to DocumentQueryViewDTO, so its type alone asks for the edit form.
 */
namespace Demands.Application.View.DTO.Queries;

public class GetEditBlankQueryViewDTO : DocumentQueryViewDTO
{
}
