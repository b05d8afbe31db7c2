/*
 * Maps discussion messages to and from their flat data DTOs with AutoMapper, adding to the base
 * converter's configuration. Toward the DTO, the sender profile is flattened into appointment id,
 * real employee id and profile type, and the quote is reduced to its id. After that mapping, each
 * readout DTO is stamped with the message id. Coming back, the sender profile is rebuilt from
 * those ids, and after mapping each readout is pointed back at the new message object.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using Demands.Common;
using Demands.Services;
using Solo.Butler;
using Demands.Core.Model.Profiles;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Model.Discussion;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Discussion {
    public class DiscussionMessageDataDTOConverter : AutomapperDataDTOConverter<DiscussionMessage, DiscussionMessageDataDTO>
    {

        protected override void ConfigureToDTO(IMappingExpression<DiscussionMessage, DiscussionMessageDataDTO> config)
        {
            base.ConfigureToDTO(config);
            // Expects SenderProfile, its Appointment and its RealEmployee to be set; a message
            // without a Quote gives a null QuoteId.
            config
                .ForMember(x => x.SenderProfileAppointmentId,  x => x.MapFrom((s, _) => s.SenderProfile.Appointment.Id))
                .ForMember(x => x.SenderProfileRealEmployeeId, x => x.MapFrom((r, _) => r.SenderProfile.RealEmployee.Id))
                .ForMember(x => x.SenderProfileType,           x => x.MapFrom((r, _) => r.SenderProfile.Type))
                .ForMember(x => x.QuoteId,                     x => x.MapFrom((m, _) => m.Quote?.Id))
                .AfterMap(AfterConvertTo);
        }

        protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageDataDTO, DiscussionMessage> config)
        {
            base.ConfigureFromDTO(config);
            config
                .ForMember(x => x.SenderProfile,    x => x.MapFrom(CreateSenderProfile))
                .AfterMap(AfterConvertFrom);
        }

        
        /// <summary>
        /// Resolves both ids through GetEmployee and GetAppointment and wraps them with the type in
        /// a new Profile; the destination message argument is not read.
        /// </summary>
        public Profile CreateSenderProfile(DiscussionMessageDataDTO dto, DiscussionMessage a)
        {
            var realEmployee = dto.SenderProfileRealEmployeeId.GetEmployee();
            var appointment  = dto.SenderProfileAppointmentId.GetAppointment();
            var profile      = new Profile(dto.SenderProfileType, realEmployee, appointment);
            return profile;
        }

        public void AfterConvertFrom(DiscussionMessageDataDTO dto, DiscussionMessage comment)
        {
            // Runs after member mapping, so Readouts is already filled; each readout gets its
            // back-reference to the owning message.
            comment.Readouts.ForEach(x => x.Message = comment);
        } 

        public void AfterConvertTo(DiscussionMessage comment, DiscussionMessageDataDTO dto)
        {
            // Copies the message Id into every mapped readout DTO, since the readouts carry only
            // the id and not the message.
            dto.Readouts.ForEach(x => x.MessageId = comment.Id);
        }
    }
}
