/*
 * Converts document field values to and from mobile DTOs, typed as object.
 */
namespace Demands.Application
{
    public interface IDocumentFieldMobileConverter
    {
        bool DisableMobileConvert { get; }

        object ToMobileDTO(object value);
        object FromMobileDTO(object value);
    }
}
