/*
 * Carries facsimile content between entity and view DTO. Outward, the DTO Value is the entity's
 * HTML form. Inward, the DTO string is stored as UTF-8 bytes.
 */
using System.Text;
using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View.Employees
{
    public class FacsimileViewDTOConverter : AutomapperViewDTOConverter<Facsimile, FacsimileViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<Facsimile, FacsimileViewDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.Value, x => x.MapFrom((f, _) => f.ValueAsHtml));
        }

        protected override void ConfigureFromDTO(IMappingExpression<FacsimileViewDTO, Facsimile> config)
        {
            base.ConfigureFromDTO(config);
            // Properties without an accessible setter are skipped, so only writable members are
            // filled from the DTO.
            config.IgnoreAllPropertiesWithAnInaccessibleSetter();
            // The string is encoded as UTF-8, so a non-ASCII character such as é takes two bytes.
            config.ForMember(f => f.Value, opt => opt.MapFrom(dto => Encoding.UTF8.GetBytes(dto.Value)));
        }
    }
}
