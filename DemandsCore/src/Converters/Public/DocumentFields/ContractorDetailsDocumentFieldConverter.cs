/*
 * Stores a contractor field as the JSON of the contractor itself. The clients get its view or API
 * DTO through the one converter registered for Contractor and that DTO type under the matching
 * mark. The ContractorDTOs helper is shared with the list field.
 */
using Demands.Application.View.DTO.Contractors;
using Demands.Core.Model.Contractors;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field holding a contractor. The contractor may be one the catalog does not have (entered by
/// hand), so storage keeps the whole contractor; the clients get its DTOs by the registered
/// converters.
/// </summary>
public class ContractorDetailsDocumentFieldConverter : BaseDocumentFieldConverter
{
    public ContractorDetailsDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(ContractorDetailsViewDTO);

    public override string ToDataDTO(object value) => value == null ? null : Json.Serialize(value);

    /// <summary>
    /// The text is read back straight into a Contractor. A hand-entered contractor therefore keeps
    /// its values with no catalog lookup.
    /// </summary>
    public override object FromDataDTO(string value) => value == null ? null : Json.Deserialize<Contractor>(value);

    public override object ToViewDTO(object value) => ContractorDTOs.To<ContractorDetailsViewDTO>(value, DTOConverterMark.View);

    /// <summary>
    /// As turns an untyped request value into the view DTO through JSON. A null value stays null,
    /// and From returns null for it without calling a converter.
    /// </summary>
    public override object FromViewDTO(object value) => ContractorDTOs.From(As<ContractorDetailsViewDTO>(value), DTOConverterMark.View);

    public override object ToApiDTO(object value) => ContractorDTOs.To<ContractorApiDTO>(value, DTOConverterMark.Api);

    public override object FromApiDTO(object value) => ContractorDTOs.From(As<ContractorApiDTO>(value), DTOConverterMark.Api);
}

internal static class ContractorDTOs
{
    public static TDTO To<TDTO>(object contractor, DTOConverterMark mark) where TDTO : class =>
        contractor == null ? null : (TDTO)Get<TDTO>(mark).ConvertToDTO(contractor);

    /// <summary>
    /// The registered converter gets null as the owning document.
    /// </summary>
    public static Contractor From<TDTO>(TDTO dto, DTOConverterMark mark) where TDTO : class =>
        dto == null ? null : (Contractor)Get<TDTO>(mark).ConvertFromDTO(dto, null);

    /// <summary>
    /// Single throws unless exactly one converter is registered for this mark, Contractor and the
    /// DTO type. A missing or doubled registration therefore shows up at conversion time.
    /// </summary>
    private static IDTOConverter Get<TDTO>(DTOConverterMark mark) =>
        Service<DTOConverter>.GetInstance().Get(mark, typeof(Contractor), typeof(TDTO)).Single();
}
