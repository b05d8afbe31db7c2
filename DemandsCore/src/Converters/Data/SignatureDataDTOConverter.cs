/*
 * Converts signatures to and from their stored DTO form through AutoMapper, with the base
 * configuration applied first in both directions. On save, optional references become nullable
 * identifiers. On load, the signer profile is rebuilt by CreateSignerProfile, the procuration is
 * looked up through Organization, and the scratch list is not filled.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data
{
    /// <summary>
    /// Signer profile is flattened into appointment, real employee and type fields, then rebuilt
    /// from them on load.
    /// </summary>
    public class SignatureDataDTOConverter : AutomapperDataDTOConverter<Signature, SignatureDataDTO>
    {
        #region ---Base class overrides---

        protected override void ConfigureToDTO(IMappingExpression<Signature, SignatureDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // ScratchList and Procuration use null-conditional access, so a missing one is stored
            // as a null id. SignerProfile, its Appointment and its RealEmployee are read directly,
            // so each must be present when saving.
            config
                .ForMember(x => x.ScratchListId, x => x.MapFrom((s, _) => s.ScratchList?.Id))
                .ForMember(x => x.SignerProfileAppointmentId, x => x.MapFrom((s, _) => s.SignerProfile.Appointment.Id))
                .ForMember(x => x.SignerProfileRealEmployeeId, x => x.MapFrom((s, _) => s.SignerProfile.RealEmployee.Id))
                .ForMember(x => x.SignerProfileType, x => x.MapFrom((s, _) => s.SignerProfile.Type))
                .ForMember(x => x.ProcurationId, x => x.MapFrom((s, _) => s.Procuration?.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<SignatureDataDTO, Signature> config)
        {
            base.ConfigureFromDTO(config);

            // Because ScratchList is ignored, a loaded signature gets no scratch list from this
            // mapping, even when ScratchListId was stored.
            config
                .ForMember(x => x.SignerProfile, x => x.MapFrom(CreateSignerProfile))
                .ForMember(x => x.ScratchList, x => x.Ignore())
                .ForMember(x => x.Procuration, x => x.MapFrom((s, _) => Organization.ToProcuration (s.ProcurationId)));
        }

        #endregion

        #region ---Public methods---

        /// <summary>
        /// Builds a new Profile from stored identifiers rather than reusing an existing instance.
        /// </summary>
        public Profile CreateSignerProfile(SignatureDataDTO dataDTO, Signature a)
        {
            var appointment = Organization.GetAppointment (dataDTO.SignerProfileAppointmentId);
            var employee = Organization.GetEmployee (dataDTO.SignerProfileRealEmployeeId);
            // The constructor takes the type first, then the employee, then the appointment.
            return new Profile (dataDTO.SignerProfileType, employee, appointment);
        }

        #endregion
    }
}
