/*
 * Maps a message readout to a flat DTO that holds the reader profile's appointment ID, real
 * employee ID and profile type. When mapping back, it rebuilds the profile from those three
 * values. Configure does not call the base setup and declares both directions with one CreateMap
 * plus ReverseMap.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Discussion;

public class DiscussionMessageReadoutDataDTOConverter : AutomapperDataDTOConverter<DiscussionMessageReadout, DiscussionMessageReadoutDataDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<DiscussionMessageReadout, DiscussionMessageReadoutDataDTO>()
            .ForMember(x => x.ReaderProfileAppointmentId,    x => x.MapFrom((r, _) => r.ReaderProfile.Appointment.Id))
            .ForMember(x => x.ReaderProfileRealEmployeeId,   x => x.MapFrom((r, _) => r.ReaderProfile.RealEmployee.Id))
            .ForMember(x => x.ReaderProfileType,             x => x.MapFrom((r, _) => r.ReaderProfile.Type))
            .ReverseMap() //DTO to DiscussionMessageReadout
                .ForMember(x => x.ReaderProfile, x => x.MapFrom((Func<DiscussionMessageReadoutDataDTO, DiscussionMessageReadout, Profile>) CreateReaderProfile));
    }

    /// <summary>
    /// Builds a new Profile on every call from Organization lookups of the stored IDs.
    /// </summary>
    public Profile CreateReaderProfile(DiscussionMessageReadoutDataDTO dto, DiscussionMessageReadout a)
    {
        var realEmployee = Organization.GetEmployee(dto.ReaderProfileRealEmployeeId);
        var appointment = Organization.GetAppointment(dto.ReaderProfileAppointmentId);
        return new Profile(dto.ReaderProfileType, realEmployee, appointment);
    }
}
