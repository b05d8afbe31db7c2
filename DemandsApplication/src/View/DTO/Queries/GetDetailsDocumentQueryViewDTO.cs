/*
 * Adds no members to DocumentQueryViewDTO, so its type alone asks for the document details.
 */
namespace Demands.Application.View.DTO.Queries;

public class GetDetailsDocumentQueryViewDTO : DocumentQueryViewDTO
{
}
