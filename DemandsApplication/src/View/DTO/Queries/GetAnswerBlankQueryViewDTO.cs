/*
 * Adds no members to DocumentQueryViewDTO, so its type alone asks for the answer form.
 */
namespace Demands.Application.View.DTO.Queries;

public class GetAnswerBlankQueryViewDTO : DocumentQueryViewDTO
{
}
