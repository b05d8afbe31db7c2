/*
 * Adds no members; its type name alone, via RequestName, marks this query.
 */
namespace Demands.Mobile.DTO.Queries
{
    public class GetDiscussionWithAttachmentsQueryMobileDTO : DocumentQueryMobileDTO
    {
    }
}
