/*
 * Converts discussion message receivers to mobile DTOs and back. Toward the DTO, the receiver type
 * becomes its name string. The employee's main appointment is null if either the employee or the
 * appointment is missing. Back from the DTO, AutoMapper's member mapping is replaced by a factory
 * that rebuilds the receiver from its type and id.
 */
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Discussion;

using System;
using DiscussionMessageReceiverType = Demands.Mobile.DTO.Discussion.DiscussionMessageReceiverType;

namespace Demands.Core.Converters.Mobile
{
    public class DiscussionMessageReceiverMobileDTOConverter : AutomapperMobileDTOConverter<DiscussionMessageReceiver, DiscussionMessageReceiverMobileDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DiscussionMessageReceiver, DiscussionMessageReceiverMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.Type, x => x.MapFrom((r, _) => r.Type.ToString()))
                .ForMember(x => x.EmployeeMainAppointment, x => x.MapFrom((r, a) => r.Employee?.MainAppointment?.ToMobileDTO()))
                .ForMember(x => x.ReceiverId, x => x.MapFrom((r, _) => r.GetReceiverId()));
        }

        protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageReceiverMobileDTO, DiscussionMessageReceiver> config)
        {
            base.ConfigureFromDTO(config);
            config.ConvertUsing(FromDTO);
        }

        /// <summary>
        /// The destination receiver is not used, and a new receiver is always returned. Employee
        /// and OrgUnit read ReceiverId.Value, which throws when the id is null, while All ignores
        /// the id. Any other type throws ArgumentOutOfRangeException.
        /// </summary>
        private DiscussionMessageReceiver FromDTO(DiscussionMessageReceiverMobileDTO dto, DiscussionMessageReceiver receiver)
        {
            switch (dto.Type)
            {
                case DiscussionMessageReceiverType.Employee:
                    return DiscussionMessageReceiver.FromEmployee(Organization.GetEmployee(dto.ReceiverId.Value));
                case DiscussionMessageReceiverType.OrgUnit:
                    return DiscussionMessageReceiver.FromOrgUnit(Organization.GetOrgUnit(dto.ReceiverId.Value));
                case DiscussionMessageReceiverType.All:
                    return DiscussionMessageReceiver.All();
                default:
                    throw new ArgumentOutOfRangeException(dto.Type.ToString());
            }
        }
    }
}
