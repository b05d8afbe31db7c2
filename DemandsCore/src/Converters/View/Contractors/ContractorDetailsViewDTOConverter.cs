/*
 * Maps contractors to detail view DTOs with a computed address string, and turns a DTO back into a
 * contractor using its Id alone.
 */
namespace Demands.Core.Converters.View.Contractors;

using AutoMapper;
using Model.Contractors;
using Model.Extensions;
using Application.View.DTO.Contractors;

public class ContractorDetailsViewDTOConverter : AutomapperViewDTOConverter<Contractor, ContractorDetailsViewDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<Contractor, ContractorDetailsViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.AddressDisplayString, x => x.MapFrom((c, _) => c.Address.ToDisplayString()))
              .ForMember(x => x.IsNew, x => x.MapFrom((_, _) => false));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ContractorDetailsViewDTO, Contractor> config)
    {
        base.ConfigureFromDTO(config);
        // A null DTO maps to null; otherwise Id is the only DTO field read.
        config.ConvertUsing((x, _) => x == null ? null : Organization.ToContractor(x.Id));
    }
}
