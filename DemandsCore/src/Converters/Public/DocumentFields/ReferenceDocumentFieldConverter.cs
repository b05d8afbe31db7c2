namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field holding one object of the organization (an employee, appointment, org unit...). Storage
/// keeps its identifier only and the object is looked up again on reading; the clients get the
/// object's DTO and send back a DTO of which only the identifier is read.
/// </summary>
public abstract class ReferenceDocumentFieldConverter<TObject, TViewDTO, TApiDTO> : BaseDocumentFieldConverter
    where TObject : class
{
    protected ReferenceDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(TViewDTO);

    protected abstract Guid GetId(TObject value);

    /// <summary>Null when the organization no longer has the object.</summary>
    protected abstract TObject Find(Guid id);

    protected abstract Guid GetViewDTOId(TViewDTO dto);

    protected abstract Guid GetApiDTOId(TApiDTO dto);

    public override string ToDataDTO(object value) => value == null ? null : Json.Serialize(GetId((TObject)value));

    public override object FromDataDTO(string value) => value == null ? null : Find(Json.Deserialize<Guid>(value));

    public override object ToViewDTO(object value) => value == null ? null : ReferenceDTOs.ToDTO<TViewDTO>(value, typeof(TObject), DTOConverterMark.View);

    public override object FromViewDTO(object value) => value == null ? null : Find(GetViewDTOId(As<TViewDTO>(value)));

    public override object ToApiDTO(object value) => value == null ? null : ReferenceDTOs.ToDTO<TApiDTO>(value, typeof(TObject), DTOConverterMark.Api);

    public override object FromApiDTO(object value) => value == null ? null : Find(GetApiDTOId(As<TApiDTO>(value)));
}

internal static class ReferenceDTOs
{
    /// <summary>The object's DTO by the one converter of the family registered for the pair.</summary>
    public static TDTO ToDTO<TDTO>(object value, Type objectType, DTOConverterMark mark) =>
        (TDTO)Service<DTOConverter>.GetInstance().Get(mark, objectType, typeof(TDTO)).Single().ConvertToDTO(value);
}
