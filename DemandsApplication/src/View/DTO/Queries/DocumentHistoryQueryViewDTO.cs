/*
 * A document query adding nothing to the inherited document and type ids.
 */
namespace Demands.Application.View.DTO.Queries;

public class DocumentHistoryQueryViewDTO : DocumentQueryViewDTO
{
}
