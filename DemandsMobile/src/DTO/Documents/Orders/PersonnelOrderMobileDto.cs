/*
 * A personnel order adds nothing to OrderMobileDTO; only its type differs.
 */
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class PersonnelOrderMobileDto : OrderMobileDTO
    {
    }
}
