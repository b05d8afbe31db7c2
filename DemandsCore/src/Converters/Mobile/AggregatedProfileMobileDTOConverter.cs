/*
 * Maps an aggregated profile to its mobile DTO in one direction only. Returning true from
 * OnlyConvertToDTO keeps the base Configure from creating the DTO-to-entity map.
 */
using AutoMapper;
using Demands.Core.Converters.Mobile;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.User;
using System;
using static Demands.Application.Mobile.MobileDTOExtensions;

namespace Demands.Core.Converters.Mobile
{
    public class AggregatedProfileMobileDTOConverter : AutomapperMobileDTOConverter<AggregatedProfile, AggregatedProfileMobileDTO>
    {
        protected override bool OnlyConvertToDTO
        {
            get { return true; }
        }

        protected override void ConfigureToDTO(IMappingExpression<AggregatedProfile, AggregatedProfileMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // Type and Appointment are read from MainProfile rather than from the aggregate
            // itself, and the appointment goes through ToMobileDTO; IsAvailable, LandingSectionId
            // and Sections are not set by this mapping.
            config.ForMember(x => x.Type, x => x.MapFrom((p, _) => p.MainProfile.Type))
                  .ForMember(x => x.Appointment, x => x.MapFrom((p, _) => p.MainProfile.Appointment.ToMobileDTO()))
                  .ForMember(x => x.IsAvailable, x => x.Ignore())
                  .ForMember(x => x.LandingSectionId, x => x.Ignore())
                  .ForMember(x => x.Sections, x => x.Ignore());
        }
    }
}
