using Demands.Application.View.DTO;
using Demands.Core.Data.DTO;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field holding one model object that has converters of its own: each form is the DTO its
/// registered converter gives (stored as the JSON of the data DTO).
/// </summary>
public class DocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO> : BaseDocumentFieldConverter
    where TDataDTO : DataDTO
    where TViewDTO : ViewDTO
    where TApiDTO : ApiDTO
{
    public DocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(TViewDTO);

    public override string ToDataDTO(object value) =>
        value == null ? null : Json.Serialize(ToDTO<TDataDTO>((TObject)value, DTOConverterMark.DataDTOConvert));

    public override object FromDataDTO(string value) =>
        value == null ? null : FromDTO(Json.Deserialize<TDataDTO>(value), DTOConverterMark.DataDTOConvert);

    public override object ToViewDTO(object value) =>
        value == null ? null : ToDTO<TViewDTO>((TObject)value, DTOConverterMark.View);

    public override object FromViewDTO(object value) =>
        value == null ? null : FromDTO(As<TViewDTO>(value), DTOConverterMark.View);

    public override object ToApiDTO(object value) =>
        value == null ? null : ToDTO<TApiDTO>((TObject)value, DTOConverterMark.Api);

    public override object FromApiDTO(object value) =>
        value == null ? null : FromDTO(As<TApiDTO>(value), DTOConverterMark.Api);

    protected static TDTO ToDTO<TDTO>(TObject entity, DTOConverterMark mark) =>
        (TDTO)GetConverter<TDTO>(mark).ConvertToDTO(entity);

    /// <summary>The converter gets no owning document.</summary>
    protected static TObject FromDTO<TDTO>(TDTO dto, DTOConverterMark mark) =>
        (TObject)GetConverter<TDTO>(mark).ConvertFromDTO(dto, null);

    /// <summary>Exactly one converter of the family for the pair, or it throws.</summary>
    private static IDTOConverter GetConverter<TDTO>(DTOConverterMark mark) =>
        Service<DTOConverter>.GetInstance().Get(mark, typeof(TObject), typeof(TDTO)).Single();
}
