/*
 * Maps employee digital signatures to and from view DTOs on top of the base configuration,
 * renaming one link: the entity's Employee corresponds to the DTO's Person.
 */
using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View.Employees
{
    public class EmployeeDigitalSignatureViewDTOConverter : AutomapperViewDTOConverter<EmployeeDigitalSignature, EmployeeDigitalSignatureViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EmployeeDigitalSignatureViewDTO, EmployeeDigitalSignature> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.Employee, x => x.MapFrom(dto => dto.Person));
        }

        protected override void ConfigureToDTO(IMappingExpression<EmployeeDigitalSignature, EmployeeDigitalSignatureViewDTO> config)
        {
            base.ConfigureToDTO(config);
            // Person is filled from Employee through whatever map is registered for those two
            // types.
            config.ForMember(x => x.Person, x => x.MapFrom(ent => ent.Employee));
        }
    }
}
