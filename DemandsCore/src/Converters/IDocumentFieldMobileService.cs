/*
 * Contract for converting a document type's custom field values to and from string-keyed mobile
 * DTO dictionaries.
 */
namespace Demands.Core.Converters;

public interface IDocumentFieldMobileService
{
    Dictionary<string, object> ConvertToMobileDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string,object>> customFields);
    Dictionary<string, object> ConvertFromMobileDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string,object>> customFields);
}
