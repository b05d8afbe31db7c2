/*
 * Maps implementation delegations to and from their mobile DTO with AutoMapper. Outgoing maps
 * leave IsEdited, Owner and Purpose unset and fill TaskId from the delegation, then its ancestors,
 * then its slot. Incoming maps, from either a DTO or a bare Guid, build no new object. They look
 * up the existing delegation by id in the Document that the caller must place in the mapping
 * context under "Document".
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Core.Converters.Mobile.Signature.ImplementationTasks;

public class ImplementationDelegationMobileDTOConverter :
    BaseImplementationSlotMobileDTOConverter<ImplementationDelegation, ImplementationDelegationMobileDTO>
{
    /// <summary>
    /// Fetched again from the user service on each access, so it always reflects the current user.
    /// </summary>
    private static AggregatedProfile AggregatedProfile => Service<Services.IUserService>.GetInstance().User.AggregatedProfile;

    protected override Func<ImplementationDelegation, ImplementationSlot> GetSlot => delegation => delegation.Slot;

    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);

        config.CreateMap<Guid, ImplementationDelegation>()
            .ConvertUsing(
                (dto, x, c) => Get((Document)c.Items["Document"], dto)
            );
    
    }
    

    protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, ImplementationDelegationMobileDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(
            x => x.IsEdited,
            x => x.Ignore()
        )
        .ForMember(
            x => x.TaskId,
            x => x.MapFrom(GetTaskId)
        )
        .ForMember(
            x => x.Owner,
            x => x.Ignore()
        )
            .ForMember(
            x => x.Purpose,
            x => x.Ignore()
        );
    }
    

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationMobileDTO, ImplementationDelegation> config)
    {
        base.ConfigureFromDTO(config);

        config.ConvertUsing(
            (dto, _, c) => Get((Document)c.Items["Document"], dto)
        );
    }
    

    private ImplementationDelegation Get(Document document, Guid id)
    {
        // Searches the delegations of every slot in the document; SingleOrDefault gives null when
        // nothing matches and throws when two delegations share the id.
        return document.Implementation
            .SelectMany(x => x.Delegations)
            .SingleOrDefault(x => x.Id == id);
    }

    private ImplementationDelegation Get(Document document, ImplementationDelegationMobileDTO dto)
    {
        return dto == null ? null : Get(document, dto.Id);
    }

    /// <summary>
    /// Returns null while the delegation has no slot or the slot no document; otherwise the first
    /// task found wins, in the order the delegation itself, then its ancestors as
    /// GetAncestorDelegations yields them, then the slot.
    /// </summary>
    private static Guid? GetTaskId(ImplementationDelegation delegation, ImplementationDelegationMobileDTO _)
    {
        if (delegation.Slot?.Document == null)
            return null;
        
        if (delegation.Task != null)
            return delegation.Task.Id;

        foreach (var ancestor in delegation.GetAncestorDelegations())
        {
            if (ancestor.Task != null)
                return ancestor.Task.Id;
        }
        
        return delegation.Slot.Task?.Id;
    }

    /// <summary>
    /// Without a document there is nothing to read the comment against, so null is returned
    /// instead.
    /// </summary>
    protected override string GetPersonalComment(ImplementationDelegation delegation, ImplementationDelegationMobileDTO _)
    {
        return delegation.Slot?.Document == null
            ? null
            : delegation.GetPersonalComment(AggregatedProfile);
    }
}
