/*
 * Maps discussion message receivers to and from their public API form with AutoMapper. Outgoing,
 * the receiver type is sent as text and the id comes from the GetReceiverId extension. Incoming,
 * FromDTO builds the whole object itself, looking the employee or org unit up through
 * Organization.
 */
using System;
using Demands.DTO.Discussion;
using AutoMapper;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.PublicApi;

public class
    DiscussionMessageReceiverApiDTOConverter : AutomapperApiDTOConverter<DiscussionMessageReceiver,
        DiscussionMessageReceiverApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<DiscussionMessageReceiver, DiscussionMessageReceiverApiDTO> config)
    {
        base.ConfigureToDTO(config);

        // Type is written as the enum member's name, so Employee becomes the string "Employee".
        config.ForMember(x => x.Type, x => x.MapFrom((r, _) => r.Type.ToString()));
        config.ForMember(x => x.ReceiverId, x => x.MapFrom((r, _) => r.GetReceiverId()));
    }

    protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageReceiverApiDTO, DiscussionMessageReceiver> config)
    {
        base.ConfigureFromDTO(config);

        // With ConvertUsing, AutoMapper hands the whole conversion to FromDTO, so no member rules
        // are applied in this direction.
        config.ConvertUsing(FromDTO);
    }

    private DiscussionMessageReceiver FromDTO(DiscussionMessageReceiverApiDTO dto, DiscussionMessageReceiver a)
    {
        // Employee and OrgUnit need ReceiverId to have a value, because Value throws
        // InvalidOperationException on null. Everyone ignores the id, and any other Type throws
        // ArgumentOutOfRangeException.
        return dto.Type switch
        {
            DiscussionMessageReceiverType.Employee => DiscussionMessageReceiver.FromEmployee(Organization.GetEmployee(dto.ReceiverId.Value)),
            DiscussionMessageReceiverType.OrgUnit => DiscussionMessageReceiver.FromOrgUnit(Organization.GetOrgUnit(dto.ReceiverId.Value)),
            DiscussionMessageReceiverType.Everyone => DiscussionMessageReceiver.All(),
            _ => throw new ArgumentOutOfRangeException(dto.Type.ToString())
        };
    }
}
