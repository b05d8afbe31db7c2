/*
 * Base of list fields of organization objects. Storage holds a JSON list of ids, and the clients
 * get one DTO per object from the registered converter. Every way back reduces the stored ids or
 * received DTOs to ids and resolves them through Find.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field holding a list of objects of the organization, kept in storage as their identifiers;
/// objects the organization no longer has are left out on reading.
/// </summary>
public abstract class ReferenceListDocumentFieldConverter<TObject, TViewDTO, TApiDTO> : BaseDocumentFieldConverter
    where TObject : class
{
    protected ReferenceListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<TViewDTO>);

    protected abstract Guid GetId(TObject value);

    protected abstract TObject Find(Guid id);

    protected abstract Guid GetViewDTOId(TViewDTO dto);

    protected abstract Guid GetApiDTOId(TApiDTO dto);

    /// <summary>
    /// Keeps one id per object, in order and with duplicates included; for example, two employees
    /// give a JSON array of their two ids.
    /// </summary>
    public override string ToDataDTO(object value) =>
        value == null ? null : Json.Serialize(((IEnumerable<TObject>)value).Select(GetId).ToList());

    public override object FromDataDTO(string value) =>
        value == null ? null : FindAll(Json.Deserialize<List<Guid>>(value));

    public override object ToViewDTO(object value) =>
        value == null ? null : ((IEnumerable<TObject>)value).Select(x => ReferenceDTOs.ToDTO<TViewDTO>(x, typeof(TObject), DTOConverterMark.View)).ToList();

    public override object FromViewDTO(object value) =>
        value == null ? null : FindAll(As<List<TViewDTO>>(value).Select(GetViewDTOId));

    public override object ToApiDTO(object value) =>
        value == null ? null : ((IEnumerable<TObject>)value).Select(x => ReferenceDTOs.ToDTO<TApiDTO>(x, typeof(TObject), DTOConverterMark.Api)).ToList();

    public override object FromApiDTO(object value) =>
        value == null ? null : FindAll(As<List<TApiDTO>>(value).Select(GetApiDTOId));

    /// <summary>
    /// Resolves the ids in order and drops those for which Find returns null, so ids [a, b] with b
    /// gone give a one-item list. For non-null input the result is a list, never null.
    /// </summary>
    private List<TObject> FindAll(IEnumerable<Guid> ids) => ids.Select(Find).Where(x => x != null).ToList();
}
