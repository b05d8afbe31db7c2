/*
 * Maps implementation slots to and from their mobile DTO with AutoMapper. The outgoing map adds
 * the slot's delegations, task ids, verification slot, badges and detailed implementors. Most of
 * these fall back to null or an empty collection when the slot has no document. Incoming maps,
 * from a DTO or a bare Guid, return the existing slot with that id from the Document that the
 * caller puts in the mapping context under "Document".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Application.Mobile.Services;
using Demands.Application.View;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Implementations;
using Demands.Mobile.DTO.Signatures.Verifications;

namespace Demands.Core.Converters.Mobile.Signature.ImplementationTasks;

public class ImplementationSlotMobileDTOConverter : BaseImplementationSlotMobileDTOConverter<ImplementationSlot, ImplementationSlotMobileDTO>
{
    protected override Func<ImplementationSlot, ImplementationSlot> GetSlot => implementationSlot => implementationSlot;

    /// <summary>
    /// Resolved on each access, so every registered badge provider contributes to GetBadges.
    /// </summary>
    private static IEnumerable<IBadgesViewProvider> BadgesViewProviders => Service<IBadgesViewProvider>.GetAllInstances();
    private static ImplementationMobileService ImplementationMobileService => Service<ImplementationMobileService>.GetInstance();
    
    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        
        config.CreateMap<Guid, ImplementationSlot>()
            .ConvertUsing(
                (dto, x, c) => Get((Document)c.Items["Document"], dto)
            );
    }
    

    protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, ImplementationSlotMobileDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(
                x => x.PersonnalDelegationTaskId,
                x => x.MapFrom(GetPersonnalDelegationTaskId)
            )
            .ForMember(
                x => x.Delegations,
                x => x.MapFrom(GetDelegations)
            )
            .ForMember(
                x => x.TaskId,
                x => x.MapFrom(GetTaskId)
            )
            .ForMember(
                x => x.VerificationSlot,
                x => x.MapFrom(GetVerificationSlot)
            )
            .ForMember(
                x => x.Badges,
                x => x.MapFrom(GetBadges)
            )
            .ForMember(
                x => x.DetailedMobileImplementors,
                x => x.MapFrom(GetDetailedMobileImplementors)
            );
    }
    

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationSlotMobileDTO, ImplementationSlot> config)
    {
        base.ConfigureFromDTO(config);

        // A null DTO passes a null id on to the lookup rather than failing here.
        config.ConvertUsing(
            (dto, x, c) => Get((Document)c.Items["Document"], dto?.Id)
        );
    }

    protected virtual List<BadgeMobileDTO> GetBadges(ImplementationSlot slot, ImplementationSlotMobileDTO _)
    {
        var document = slot.Document;
        if (document == null)
            return new List<BadgeMobileDTO>();

        // Each provider's badge colour is converted by enum name, so a name absent from
        // PaletteColorVariant throws. Sorting by the colour's enum value is stable, so badges with
        // the same colour keep their provider order.
        return BadgesViewProviders
            .SelectMany(provider => provider.GetBadges(document, slot, User.Profile))
            .Select(badge => new BadgeMobileDTO(badge.Text, Enum.Parse<PaletteColorVariant>(badge.ColorVariant.ToString())))
            .OrderBy(badge => badge.ColorVariant)
            .ToList();
    }

    private ImplementationSlot Get(Document document, Guid? id)
    {
        // Searches only the document's top-level implementation slots, and throws if two of them
        // share the id.
        return document.Implementation.SingleOrDefault(x => x.Id == id);
    }

    private Guid? GetTaskId(ImplementationSlot slot, ImplementationSlotMobileDTO _)
    {
        if (slot.Document == null)
            return null;
        
        return slot.Task?.Id;
    }

    private VerificationSlot GetVerificationSlot(ImplementationSlot slot, ImplementationSlotMobileDTO _)
    {
        if (slot.Document == null)
            return null;
        
        return slot.GetVerificationSlot();
    }

    /// <summary>
    /// A signed slot needs no personal task, so null is returned.
    /// </summary>
    private Guid? GetPersonnalDelegationTaskId(ImplementationSlot slot, ImplementationSlotMobileDTO _)
    {
        if (slot.Signature != null)
            return null;
        
        // Ищем задание на работу с этим слотом, используя в качестве основы делегирование из мобильного приложения, а затем вытаскиваем задание
        var delegation = slot.GetDelegations(Profile.Appointment)
            .Where(x => x.IsPendingOrStarted())
            .Where(x => x.Task != null)
            .OrderBy(x => x.Date)
            .LastOrDefault();

        return delegation?.Task?.Id;
    }

    /// <summary>
    /// The null-conditional also copes with a null slot. The service receives the converter's
    /// Profile, so the result depends on the current user.
    /// </summary>
    private SignatureSlotMobileDTO[] GetDetailedMobileImplementors(ImplementationSlot slot, ImplementationSlotMobileDTO _)
    {
        if (slot?.Document == null)
            return Array.Empty<SignatureSlotMobileDTO>();
        
        return ImplementationMobileService.GetDetailedMobileImplementors(slot.Document, slot, Profile);
    }
    
    /// <summary>
    /// Converts every delegation through its own ToMobileDTO, so the list matches Delegations in
    /// order and count.
    /// </summary>
    private List<ImplementationDelegationMobileDTO> GetDelegations(ImplementationSlot slot, ImplementationSlotMobileDTO arg2)
    {
        return slot.Delegations.Select(x => x.ToMobileDTO()).ToList();
    }
}
