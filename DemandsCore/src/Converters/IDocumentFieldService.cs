namespace Demands.Core.Converters;

/// <summary>
/// Converts a document's custom fields, field by field, with the converters the providers give for
/// its type.
/// </summary>
public interface IDocumentFieldService
{
    Dictionary<string, string> ConvertToDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields);

    Dictionary<string, object> ConvertFromDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, string>> customFields);

    Dictionary<string, object> ConvertToViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields);

    Dictionary<string, object> ConvertFromViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields);

    Dictionary<string, object> ConvertToApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fields);

    Dictionary<string, object> ConvertFromApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fieldsDTO);

    /// <summary>Null for an unknown field and for a field left out of the web client's form.</summary>
    Type GetViewDTOType(Guid documentTypeId, string fieldName);
}
