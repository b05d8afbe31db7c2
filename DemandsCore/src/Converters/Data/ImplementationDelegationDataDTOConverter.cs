/*
 * Maps implementation delegations to their data DTO and back with AutoMapper. Outgoing, referenced
 * appointments, org units, groups, delegation and task become ids. Incoming, granter, signer, org
 * unit and org group are rebuilt from ids, while slot, task and granter delegation stay unset.
 * GetState picks the state during member mapping. AfterMap may then move a self-assignment to the
 * signer's org unit and advance the state.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data;

public class ImplementationDelegationDataDTOConverter
    : AutomapperDataDTOConverter<ImplementationDelegation, ImplementationDelegationDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, ImplementationDelegationDataDTO> config)
    {
        // Granter must be non-null. AllowAssignOneself, Title and Text are not taken from the
        // entity and keep their DTO defaults.
        config
            .ForMember(x => x.GranterAppointmentId, x => x.MapFrom((s, _) => s.Granter.Id))
            .ForMember(x => x.SignerAppointmentId, x => x.MapFrom((s, _) => s.Signer?.Id))
            .ForMember(x => x.SignerOrgUnitId, x => x.MapFrom((s, _) => s.SignerOrgUnit?.Id))
            .ForMember(x => x.SignerOrgGroupId, x => x.MapFrom((s, _) => s.SignerOrgGroup?.Id))
            .ForMember(x => x.GranterDelegationId, x => x.MapFrom((s, _) => s.GranterDelegation?.Id))
            .ForMember(x => x.TaskId, x => x.MapFrom((s, _) => s.Task?.Id))
            .ForMember(x => x.AllowAssignOneself, x => x.Ignore())
            .ForMember(x => x.Title, x => x.Ignore())
            .ForMember(x => x.Text, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationDataDTO, ImplementationDelegation> config)
    {
        config
            .ForMember(x => x.Granter, x => x.MapFrom((s, _) => s.GranterAppointmentId.ToAppointment()))
            .ForMember(x => x.Signer, x => x.MapFrom((s, _) => s.SignerAppointmentId.ToAppointment()))
            .ForMember(x => x.SignerOrgUnit, x => x.MapFrom((s, _) => s.SignerOrgUnitId.ToOrgUnit()))
            .ForMember(x => x.SignerOrgGroup, x => x.MapFrom((s, _) => s.SignerOrgGroupId.ToOrgGroup()))
            .ForMember(x => x.Slot, x => x.Ignore())
            .ForMember(x => x.Task, x => x.Ignore())
            .ForMember(x => x.GranterDelegation, x => x.Ignore())
            .ForMember(x => x.ImplementationState, x => x.MapFrom(GetState))
            .AfterMap(AfterMap);
    }

    /// <summary>
    /// Runs after member mapping, so ImplementationState already holds the GetState result. With no
    /// org unit id and self-assignment allowed, the signer's operation org unit replaces the
    /// signer. Signer must be non-null here.
    /// </summary>
    void AfterMap(ImplementationDelegationDataDTO dto, ImplementationDelegation delegation)
    {
        if (!dto.SignerOrgUnitId.HasValue && dto.AllowAssignOneself)
        {
            delegation.SignerOrgUnit = delegation.Signer!.OperationOrgUnit;
            delegation.Signer = null;

            // Only an explicit New from the DTO gets here, because GetState otherwise yields
            // Completed or Performing. The delegation's Date becomes its start date.
            if (delegation.ImplementationState == ImplementationState.New)
            {
                delegation.StartDate = delegation.Date;
                delegation.ImplementationState = ImplementationState.Performing;
            }
        }
    }
    
    /// <summary>
    /// An explicit DTO state wins; otherwise a present signature means Completed, and anything else
    /// means Performing. Example: state null and Signature null gives Performing.
    /// </summary>
    ImplementationState GetState(ImplementationDelegationDataDTO dto, ImplementationDelegation delegation)
    {
        if (dto.ImplementationState.HasValue)
            return dto.ImplementationState.Value;

        if (dto.Signature != null)
            return ImplementationState.Completed;

        return ImplementationState.Performing;
    }
}
