/*
 * Converts a document field holding a list of model objects. Each direction maps the list item by
 * item through the one registered DTO converter for the object type, the DTO type and the target
 * (storage, web client or public API), so the order of the items is kept. Storage holds the JSON
 * of the list of data DTOs.
 */
using Demands.Application.View.DTO;
using Demands.Core.Data.DTO;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field holding a list of model objects that have converters of their own; each item is
/// converted on its own and the order is kept.
/// </summary>
public class ListDocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO> : BaseDocumentFieldConverter
    where TDataDTO : DataDTO
    where TViewDTO : ViewDTO
    where TApiDTO : ApiDTO
{
    public ListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<TViewDTO>);

    public override string ToDataDTO(object value) =>
        value == null ? null : Json.Serialize(ToDTOs<TDataDTO>(value, DTOConverterMark.DataDTOConvert));

    public override object FromDataDTO(string value) =>
        value == null ? null : FromDTOs(Json.Deserialize<List<TDataDTO>>(value), DTOConverterMark.DataDTOConvert);

    public override object ToViewDTO(object value) =>
        value == null ? null : ToDTOs<TViewDTO>(value, DTOConverterMark.View);

    public override object FromViewDTO(object value) =>
        value == null ? null : FromDTOs(As<List<TViewDTO>>(value), DTOConverterMark.View);

    public override object ToApiDTO(object value) =>
        value == null ? null : ToDTOs<TApiDTO>(value, DTOConverterMark.Api);

    public override object FromApiDTO(object value) =>
        value == null ? null : FromDTOs(As<List<TApiDTO>>(value), DTOConverterMark.Api);

    /// <summary>
    /// Casts the field value to an IEnumerable of TObject, so a value of another type throws
    /// InvalidCastException. An empty list gives an empty list.
    /// </summary>
    private static List<TDTO> ToDTOs<TDTO>(object value, DTOConverterMark mark)
    {
        var converter = GetConverter<TDTO>(mark);
        return ((IEnumerable<TObject>)value).Select(x => (TDTO)converter.ConvertToDTO(x)).ToList();
    }

    /// <summary>
    /// Casts each item the converter returns back to TObject, and keeps the order of the DTOs.
    /// </summary>
    private static List<TObject> FromDTOs<TDTO>(List<TDTO> dtos, DTOConverterMark mark)
    {
        var converter = GetConverter<TDTO>(mark);
        return dtos.Select(x => (TObject)converter.ConvertFromDTO(x, null)).ToList();
    }

    /// <summary>
    /// Single throws unless exactly one converter is registered for the mark and the pair of types.
    /// A missing or a second registration therefore fails at the first conversion of this field,
    /// not at startup.
    /// </summary>
    private static IDTOConverter GetConverter<TDTO>(DTOConverterMark mark) =>
        Service<DTOConverter>.GetInstance().Get(mark, typeof(TObject), typeof(TDTO)).Single();
}
