/*
 * Converts discussion message receivers in both directions. Toward the DTO, the receiver type
 * becomes a string, and the employee's main appointment and the receiver id are flattened in. From
 * the DTO, a custom converter rebuilds the receiver through the factory for its type, looking up
 * employees and org units by id.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View.Discussion;

public class DiscussionMessageReceiverViewDTOConverter : AutomapperViewDTOConverter<DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO> config)
    {
        base.ConfigureToDTO(config);

        // Type carries the enum's name as text. The null-conditionals leave
        // EmployeeMainAppointment null when there is no employee or no main appointment.
        config
            .ForMember(
                x => x.Type, 
                x => x.MapFrom((r, _) => r.Type.ToString()))
            .ForMember(
                x => x.EmployeeMainAppointment, 
                x => x.MapFrom((r, _) => r.Employee?.MainAppointment?.ToViewDTO()))
            .ForMember(
                x => x.ReceiverId, 
                x => x.MapFrom((r, _) => r.GetReceiverId()));
    }

    protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageReceiverViewDTO, DiscussionMessageReceiver> config)
    {
        base.ConfigureFromDTO(config);

        // ConvertUsing replaces member-by-member mapping, so receivers are always built through
        // their factories.
        config.ConvertUsing(FromDTO);
    }

    /// <summary>
    /// The destination receiver argument is ignored, and a new receiver is returned each time.
    /// </summary>
    private DiscussionMessageReceiver FromDTO(DiscussionMessageReceiverViewDTO dto, DiscussionMessageReceiver receiver)
    {
        // Employee, OrgUnit and Myself read ReceiverId.Value, which throws if the DTO has no id,
        // while All needs none. Any enum value not listed throws ArgumentOutOfRangeException.
        return dto.Type.ToEnum<DiscussionMessageReceiverType>() switch
        {
            DiscussionMessageReceiverType.Employee => DiscussionMessageReceiver.FromEmployee(Converters.Organization.GetEmployee(dto.ReceiverId.Value)),
            DiscussionMessageReceiverType.OrgUnit => DiscussionMessageReceiver.FromOrgUnit(Converters.Organization.GetOrgUnit(dto.ReceiverId.Value)),
            DiscussionMessageReceiverType.All => DiscussionMessageReceiver.All(),
            DiscussionMessageReceiverType.Myself => DiscussionMessageReceiver.Myself(Converters.Organization.GetEmployee(dto.ReceiverId.Value)),
            _ => throw new ArgumentOutOfRangeException(dto.Type)
        };
    }
}
