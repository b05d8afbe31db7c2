/*
 * Converts a profile to its DTO by flattening the appointment and the real employee into their
 * ids. The reverse direction rebuilds a Profile from the type and those two ids.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Model.Profiles;
using AutoMapper;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data
{
    public class ProfileDataDTOConverter : AutomapperDataDTOConverter<Profile, ProfileDataDTO>
    {
        /// <summary>
        /// Id is read straight off Appointment and RealEmployee, so both must be set on the source
        /// profile.
        /// </summary>
        protected override void ConfigureToDTO(IMappingExpression<Profile, ProfileDataDTO> config)
        {
            config
                .ForMember(
                    x => x.AppointmentId,
                    x => x.MapFrom((p, _) => p.Appointment.Id)
                )
                .ForMember(
                    x => x.RealEmployeeId,
                    x => x.MapFrom((p, _) => p.RealEmployee.Id)
                );
        }

        protected override void ConfigureFromDTO(IMappingExpression<ProfileDataDTO, Profile> config)
        {
            // ConvertUsing hands the whole conversion to FromDTO, so no per-member rules apply and
            // the destination argument is ignored. Each call yields a new Profile.
            config.ConvertUsing(FromDTO);
        }

        private Profile FromDTO (ProfileDataDTO dto, Profile a)
        {
            return new Profile(
                dto.Type,
                dto.RealEmployeeId.ToEmployee(),
                dto.AppointmentId.ToAppointment()
            );
        }
    }
}
