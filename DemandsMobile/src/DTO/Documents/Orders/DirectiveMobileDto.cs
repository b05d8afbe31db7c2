/*
 * A directive is an order with a form, tagged with the directiveForm key.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class DirectiveMobileDto : OrderMobileDTO
    {
        [CustomField(OrderMobileField.DirectiveForm)]
        public DirectiveForm Form { get; set; }
    }
}
