/*
 * Stores a list of contractors as the JSON of the list. For the clients it converts the list item
 * by item through ContractorDTOs, so each item keeps its position.
 */
using Demands.Application.View.DTO.Contractors;
using Demands.Core.Model.Contractors;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field holding several contractors; storage keeps the whole contractors (see
/// <see cref="ContractorDetailsDocumentFieldConverter"/>) and the order is kept.
/// </summary>
public class ContractorListDocumentFieldConverter : BaseDocumentFieldConverter
{
    public ContractorListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    /// <summary>
    /// The view form is a list of ContractorViewDTO, not the details DTO the single-contractor
    /// field uses.
    /// </summary>
    public override Type ViewDTOType => typeof(List<ContractorViewDTO>);

    public override string ToDataDTO(object value) => value == null ? null : Json.Serialize(value);

    public override object FromDataDTO(string value) => value == null ? null : Json.Deserialize<List<Contractor>>(value);

    /// <summary>
    /// The value must be a sequence of Contractor. A null value gives null, and a null item gives a
    /// null DTO because To checks for null.
    /// </summary>
    public override object ToViewDTO(object value) =>
        ((IEnumerable<Contractor>)value)?.Select(x => ContractorDTOs.To<ContractorViewDTO>(x, DTOConverterMark.View)).ToList();

    /// <summary>
    /// A null item in the request list becomes a null contractor, because From returns null for a
    /// null DTO.
    /// </summary>
    public override object FromViewDTO(object value) =>
        As<List<ContractorViewDTO>>(value)?.Select(x => ContractorDTOs.From(x, DTOConverterMark.View)).ToList();

    public override object ToApiDTO(object value) =>
        ((IEnumerable<Contractor>)value)?.Select(x => ContractorDTOs.To<ContractorApiDTO>(x, DTOConverterMark.Api)).ToList();

    public override object FromApiDTO(object value) =>
        As<List<ContractorApiDTO>>(value)?.Select(x => ContractorDTOs.From(x, DTOConverterMark.Api)).ToList();
}
