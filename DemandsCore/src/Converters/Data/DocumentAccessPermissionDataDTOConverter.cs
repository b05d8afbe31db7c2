/*
 * Maps document access permissions to data DTOs and back. Outbound, the granter, receiving
 * employee and receiving org unit are flattened to their Ids. Inbound, those Ids are resolved
 * through Organization.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data
{
    public class DocumentAccessPermissionDataDTOConverter : AutomapperDataDTOConverter<DocumentAccessPermission, DocumentAccessPermissionDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentAccessPermission, DocumentAccessPermissionDataDTO> config)
        {
            base.ConfigureToDTO(config);
            
            // Granter is dereferenced without a null check. Either receiver may be null, which
            // gives a null Id.
            config
                .ForMember(x => x.GranterEmployeeId,
                x => x.MapFrom((s, d) => s.Granter.Id))
                .ForMember(x => x.ReceiverEmployeeId,
                x => x.MapFrom((s, d) => s.ReceiverEmployee?.Id))
                .ForMember(x => x.ReceiverOrgUnitId,
                x => x.MapFrom((s, d) => s.ReceiverOrgUnit?.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentAccessPermissionDataDTO, DocumentAccessPermission> config)
        {
            base.ConfigureFromDTO(config);

            // Each reference is rebuilt from its own Id through Organization. The two receivers
            // are resolved independently of each other.
            config
                .ForMember(x => x.Granter,
                x => x.MapFrom((dto, _) => Organization.ToEmployee(dto.GranterEmployeeId)))
                .ForMember(x => x.ReceiverEmployee,
                x => x.MapFrom((dto, _) => Organization.ToEmployee(dto.ReceiverEmployeeId)))
                .ForMember(x => x.ReceiverOrgUnit,
                x => x.MapFrom((dto, _) => Organization.ToOrgUnit(dto.ReceiverOrgUnitId)));
        }
    }
}
