/*
 * Maps a document history entry to a flat storage DTO and back, using AutoMapper hooks from the
 * base converter. The profile is split into appointment id, real employee id and type, and is
 * rebuilt from those fields on the way back. The command is stored as a type name plus JSON. Its
 * runtime type is named by the resolver, turned into its own DTO by the one default-mark converter
 * for that type, and serialized. Reading reverses each of these steps.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using System.Linq;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data
{
    public class DocumentHistoryItemDataDTOConverter : AutomapperDataDTOConverter<DocumentHistoryItem, DocumentHistoryItemDataDTO>
    {
        /// <summary>
        /// Fetched from the service locator on every access rather than cached, so the instance
        /// registered at call time is used.
        /// </summary>
        private IJsonSerializer JsonSerializer => Service<IJsonSerializer>.GetInstance();
        private IDocumentCommandTypeNameResolver DocumentCommandTypeNameResolver => Service<IDocumentCommandTypeNameResolver>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<DocumentHistoryItem, DocumentHistoryItemDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // CommandType and CommandJson are first ignored and then given MapFrom below; in
            // AutoMapper the later member configuration replaces the earlier one, so both are
            // mapped, while DocumentSnapshot and DocumentId stay unset.
            config
                .ForMember(x => x.CommandType, x => x.Ignore())
                .ForMember(x => x.CommandJson, x => x.Ignore())
                .ForMember(x => x.DocumentSnapshot, x => x.Ignore())
                .ForMember(x => x.DocumentId, x => x.Ignore())
                .ForMember(x => x.ProfileAppointmentId, x => x.MapFrom((i, _) => i.Profile.Appointment.Id))
                .ForMember(x => x.ProfileRealEmployeeId, x => x.MapFrom((i, _) => i.Profile.RealEmployee.Id))
                .ForMember(x => x.ProfileType, x => x.MapFrom((i, _) => i.Profile.Type))

                .ForMember(x => x.CommandType, x => x.MapFrom((i, _) => DocumentCommandTypeNameResolver.GetName(i.Command.GetType())))
                .ForMember(x => x.CommandJson, x => x.MapFrom(GetCommandJson))
            ;
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentHistoryItemDataDTO, DocumentHistoryItem> config)
        {
            base.ConfigureFromDTO(config);

            config
                .ForMember(x => x.Profile, x => x.MapFrom(GetProfile))
                .ForMember(x => x.Command, x => x.MapFrom(GetCommand))
            ;
        }

        private string GetCommandJson(DocumentHistoryItem entity, DocumentHistoryItemDataDTO dataDTO)
        {
            var commandType = entity.Command.GetType();

            // Single requires exactly one default-mark converter for the command's runtime type;
            // finding none or several throws InvalidOperationException.
            var dtoConverter = Service<DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.Default, commandType).Single();
            var commandDTO = dtoConverter.ConvertToDTO((DocumentCommand)entity.Command);

            return JsonSerializer.Serialize(commandDTO);
        }

        private Profile GetProfile(DocumentHistoryItemDataDTO dataDTO, DocumentHistoryItem entity)
        {
            // The ids are looked up through the organization converters, which reverses the three
            // profile fields written in ConfigureToDTO.
            var profileRealEmployee = Converters.Organization.GetEmployee(dataDTO.ProfileRealEmployeeId);
            var profileAppointment = Converters.Organization.GetAppointment(dataDTO.ProfileAppointmentId);

            return new Profile(dataDTO.ProfileType, profileRealEmployee, profileAppointment);
        }

        private IDocumentCommand GetCommand(DocumentHistoryItemDataDTO dataDTO, DocumentHistoryItem entity)
        {
            // The stored name is resolved back to a type, and that type selects the same converter
            // that GetCommandJson used.
            var commandType = DocumentCommandTypeNameResolver.GetType(dataDTO.CommandType);

            var dtoConverter = Service<DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.Default, commandType).Single();

            // The JSON is read into the converter's own DTO type, which is the shape
            // GetCommandJson serialized.
            var commandDTO = JsonSerializer.Deserialize(dataDTO.CommandJson, dtoConverter.DTOType);
            // No document is at hand during this mapping, so the command is rebuilt with a null
            // document reference.
            Document document = null;
            var command = dtoConverter.ConvertFromDTO(commandDTO, document);

            return (IDocumentCommand)command;
        }
    }
}
