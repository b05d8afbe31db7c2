/*
 * Maps contractor addresses between the domain model and view DTOs. When mapping back to the
 * model, the Id is not copied from the DTO, so the destination keeps its own.
 */
namespace Demands.Core.Converters.View.Contractors;

using AutoMapper;
using Model;
using Model.Contractors;
using Application.View.DTO.Contractors;

public class ContractorAddressViewDTOConverter : AutomapperViewDTOConverter<ContractorAddress, ContractorAddressViewDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ContractorAddressViewDTO, ContractorAddress> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Id, x => x.Ignore());
    }
}
