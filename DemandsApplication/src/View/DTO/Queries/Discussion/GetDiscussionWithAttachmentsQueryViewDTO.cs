/*
 * Document query with no fields of its own; the type alone selects the request.
 */
namespace Demands.Application.View.DTO.Queries.Discussion;

public class GetDiscussionWithAttachmentsQueryViewDTO : DocumentQueryViewDTO
{

}
