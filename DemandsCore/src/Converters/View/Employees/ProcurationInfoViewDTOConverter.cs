/*
 * Maps a procuration info view DTO back to a Procuration by looking it up from the DTO's Id
 * through Organization.ToProcuration, instead of copying the DTO member by member.
 */
using AutoMapper;

using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;

using static Demands.Core.Converters.Organization;

namespace Demands.Core.Converters.View.Employees;

public class ProcurationInfoViewDTOConverter : AutomapperViewDTOConverter<Procuration, ProcurationInfoViewDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ProcurationInfoViewDTO, Procuration> config)
    {
        base.ConfigureFromDTO(config);
        // ConvertUsing replaces member-wise mapping for this direction, so none of the DTO's other
        // values reach the result.
        config.ConvertUsing(x => ConvertFromDTO(x));
    }

    private Procuration ConvertFromDTO(ProcurationInfoViewDTO dto)
    {
        return ToProcuration(dto.Id);
    }
}
