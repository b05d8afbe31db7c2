using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Converters.View;

/// <summary>
/// A component of an org group with its tokens; a token comes back through its own
/// <see cref="ViewDTOExtensions.FromViewDTO(OrgTokenViewDTO)"/>, which looks its definition up by name.
/// </summary>
public class OrgGroupComponentViewDTOConverter : AutomapperViewDTOConverter<OrgGroupComponent, OrgGroupComponentViewDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        config.CreateMap<OrgToken, OrgTokenViewDTO>();
        config.CreateMap<OrgTokenViewDTO, OrgToken>().ConvertUsing((dto, _) => dto.FromViewDTO());
    }
}
