/*
 * The text of an order number with its date; Date defaults to DateTime.MinValue.
 */
using System;
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class OrderNumberMobileDTO : MobileDTO
    {
        public string Value { get; set; }
        public DateTime Date { get; set; }
    }
}
