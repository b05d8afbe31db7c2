/*
 * Maps an aggregated profile to its view DTO in one direction only. Type and appointment come from
 * the main profile, and availability, landing section and sections are ignored by the mapper.
 */
namespace Demands.Core.Converters.View.User;

using Application.View.DTO;
using Application.View.DTO.User;
using AutoMapper;
using Model.Profiles;

public class AggregatedProfileViewDTOConverter : AutomapperViewDTOConverter<AggregatedProfile, AggregatedProfileViewDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<AggregatedProfile, AggregatedProfileViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // Both members read MainProfile alone; the appointment is converted through its ToViewDTO
        // extension.
        config.ForMember(x => x.Type, x => x.MapFrom((p, a) => p.MainProfile.Type));
        config.ForMember(x => x.Appointment, x => x.MapFrom((p, a) => p.MainProfile.Appointment.ToViewDTO()));
        config.ForMember(x => x.IsAvailable, x => x.Ignore());
        config.ForMember(x => x.LandingSectionId, x => x.Ignore());
        config.ForMember(x => x.Sections, x => x.Ignore());
    }
}
