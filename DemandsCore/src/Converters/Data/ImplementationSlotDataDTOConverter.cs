/*
 * Converts implementation slots to and from their data DTOs on top of the signature slot
 * converter, whose setup runs first. Going out, previous slots and the task are reduced to ids,
 * text-type members are ignored, and an after-map step fills ParentSlotId. Coming back, parent,
 * task and previous slots are not mapped; an after-map step points every delegation back at its
 * slot and links each delegation to its granter delegation among the same slot's delegations.
 * Failed granter lookups only log warnings.
 */
using System.Linq;
using AutoMapper;
using Microsoft.Extensions.Logging;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data;

public class ImplementationSlotDataDTOConverter : SignatureSlotDataDTOConverter<ImplementationSlot, ImplementationSlotDataDTO>
{
    /// <summary>
    /// The logger is resolved from the service locator on each access and is static so the static
    /// SetGranterDelegation can use it.
    /// </summary>
    private static ILogger<ImplementationSlotDataDTOConverter> Logger => Core.Service<ILogger<ImplementationSlotDataDTOConverter>>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, ImplementationSlotDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config
            .ForMember(x => x.PreviousSlotsIds, x => x.MapFrom((slot, dataDTO, value) => slot.PreviousSlots.Select(ps => ps.Id)))
            .ForMember(x => x.TaskId, x => x.MapFrom((slot, dataDTO, value) => slot.Task?.Id))
            .ForMember(x => x.Description, x => x.Ignore())
            .ForMember(x => x.Title, x => x.Ignore())
            .ForMember(x => x.Text, x => x.Ignore())
            .ForMember(x => x.Number, x => x.Ignore())
            .ForMember(x => x.Attachments, x => x.Ignore())
            .ForMember(x => x.TextStatus, x => x.Ignore())
            .AfterMap(AfterConvertTo);
    }

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationSlotDataDTO, ImplementationSlot> config)
    {
        base.ConfigureFromDTO(config);

        // These reference members are not set by this map, so the entity keeps whatever values it
        // already holds for them.
        config.ForMember(x => x.ParentSlot, x => x.Ignore())
            .ForMember(x => x.Task, x => x.Ignore())
            .ForMember(x => x.PreviousSlots, x => x.Ignore())
            .AfterMap(AfterConvertFrom);
    }

    private void AfterConvertFrom(ImplementationSlotDataDTO dataDTO, ImplementationSlot entity)
    {
        // Assign parent to all delegations
        entity.Delegations.ForEach(x => x.Slot = entity);

        // Delegations whose DTO has no GranterDelegationId are skipped and keep whatever
        // GranterDelegation the mapping gave them.
        foreach (var delegationDTO in dataDTO.Delegations.Where(x => x.GranterDelegationId.HasValue))
        {
            SetGranterDelegation(entity, delegationDTO);
        }
    }

    private static void SetGranterDelegation(ImplementationSlot entity, ImplementationDelegationDataDTO delegationDTO)
    {
        // The three nested scopes attach the slot, delegation and granter ids to every warning
        // logged inside.
        using (Logger.BeginScope("{ImplementationSlotId}", entity.Id))
        using (Logger.BeginScope("{ImplementationDelegationId}", delegationDTO.Id))
        using (Logger.BeginScope("{GranterDelegationId}", delegationDTO.GranterDelegationId.Value))
        {
            // SingleOrDefault throws if two delegations share this id.
            var delegation = entity.Delegations.SingleOrDefault(x => x.Id == delegationDTO.Id);
            if (delegation == null)
            {
                Logger.LogWarning("Can not find delegation in implementation slot");
                return;
            }

            // The granter is searched only among this slot's own delegations.
            delegation.GranterDelegation = entity.Delegations.SingleOrDefault(x => x.Id == delegationDTO.GranterDelegationId.Value);
            if (delegation.GranterDelegation == null)
            {
                Logger.LogWarning("Can not find granter delegation, candidates are {CandidatesIds}", entity.Delegations.Select(x => x.Id.ToString()).ToCommaSeparatedString());

                // Sometimes GranterDelegationId is Id of Signer not ImplementationDelegation
                // In this case we try try to find ImplementationDelegation by SignerId
                delegation.GranterDelegation = entity.Delegations
                    .Where(x => x.IsAssignedToAppointment())
                    .SingleOrDefault(x => x.Signer.Id == delegationDTO.GranterAppointmentId.Value);

                // Both outcomes only log, so GranterDelegation stays null when the fallback also
                // fails.
                if (delegation.GranterDelegation != null)
                {
                    Logger.LogWarning("Granter delegation found by granter id {GranterId}", delegationDTO.GranterAppointmentId.Value);
                }
                else
                {
                    Logger.LogWarning("Granter delegation not found by granter id {GranterId}", delegationDTO.GranterAppointmentId.Value);
                }
            }
        }
    }

    private void AfterConvertTo(ImplementationSlot entity, ImplementationSlotDataDTO dataDTO)
    {
        // Without a parent slot, ParentSlotId is left as the earlier mapping set it.
        if (entity.ParentSlot != null)
        {
            dataDTO.ParentSlotId = entity.ParentSlot.Id;
        }
    }
}
