/*
 * An acquaintance document carrying an order number, tagged with the same key as
 * OrderMobileDTO.OrderNumber.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Documents.Orders;
namespace Demands.Mobile.DTO.Documents.OrderAcquaintances
{
    public class OrderAcquaintanceMobileDTO : DocumentMobileDTO
    {
        [CustomField(OrderMobileField.OrderNumber)]
        public OrderNumberMobileDTO OrderNumber { get; set; } = default!;
    }
}
