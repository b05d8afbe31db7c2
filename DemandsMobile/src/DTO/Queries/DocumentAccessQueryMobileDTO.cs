/*
 * Adds no members; its type name alone, via RequestName, distinguishes this query.
 */
namespace Demands.Mobile.DTO.Queries
{
    public class DocumentAccessQueryMobileDTO : DocumentQueryMobileDTO
    {
    }
}
