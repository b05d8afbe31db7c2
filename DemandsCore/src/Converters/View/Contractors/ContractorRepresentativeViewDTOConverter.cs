/*
 * Maps contractor representatives to and from view DTOs. When mapping back, the Id is not copied
 * from the DTO, so the destination keeps its own.
 */
namespace Demands.Core.Converters.View.Contractors;

using AutoMapper;
using Model.Contractors;
using Application.View.DTO.Contractors;

public class ContractorRepresentativeViewDTOConverter :
    AutomapperViewDTOConverter<ContractorRepresentative, ContractorRepresentativeViewDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ContractorRepresentativeViewDTO,
        ContractorRepresentative> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Id, x => x.Ignore());
    }
}
