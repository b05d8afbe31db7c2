/*
 * Maps profile history items to DTOs and back. On the way out, related objects are reduced to ids
 * or profile types: the document history item, the org units, the profiles and the document type.
 * On the way in, those ids are resolved back into objects through lookup extensions and the
 * document type provider. After the members are mapped inbound, AfterConvertFrom fills Type and
 * Initiator from the linked document history item when they came out empty.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;
using Demands.Services.Types;
using Demands.Services.Extensions;
using System.Linq;
using System;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data
{
    public class ProfileHistoryItemDataDTOConverter : AutomapperDataDTOConverter<ProfileHistoryItem, ProfileHistoryItemDataDTO>
    {
        // HACK: Have to call Service Locator each time we need .DocumentTypes, DI works bad with mappings
        private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<ProfileHistoryItem, ProfileHistoryItemDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Only the history item's id travels, because the nested DocumentHistoryItem is
            // ignored, and the null-conditional gives a null id when there is no item. Receiver,
            // Initiator, FromOrgUnit and DocumentType are read without a null check, so they must
            // be set.
            config
                .ForMember(
                    x => x.DocumentHistoryItemId,
                    x => x.MapFrom((i, _) => i.DocumentHistoryItem?.Id)
                )
                .ForMember(
                    x => x.DocumentHistoryItem,
                    x => x.Ignore()
                )
                .ForMember(
                    x => x.ReceiverProfileType,
                    x => x.MapFrom((y, _) => y.Receiver.Type)
                )
                .ForMember(
                    x => x.InitiatorProfileType,
                    x => x.MapFrom((y, _) => y.Initiator.Type)
                )
                .ForMember(
                    x => x.ToOrgUnitIds,
                    x => x.MapFrom((i, _) => i.ToOrgUnits.Select(o => o.Id).ToList())
                )
                .ForMember(
                    x => x.FromOrgUnitId,
                    x => x.MapFrom((i, _) => i.FromOrgUnit.Id)
                )
                .ForMember(
                    x => x.Subtitle,
                    x => x.MapFrom(i => i.Subtitle)
                )
                .ForMember(
                    x => x.DocumentTypeId,
                    x => x.MapFrom((i, _) => i.DocumentType.Id)
                );
        }

        protected override void ConfigureFromDTO(IMappingExpression<ProfileHistoryItemDataDTO, ProfileHistoryItem> config)
        {
            base.ConfigureFromDTO(config);

            // The base rules run first and these member rules then take over. AfterMap is
            // registered last, so AfterConvertFrom sees Receiver, Initiator and the other mapped
            // members.
            config
                .ForMember(
                    x => x.DocumentType,
                    x => x.MapFrom(GetDocumentType)
                )
                .ForMember(
                    x => x.FromOrgUnit,
                    x => x.MapFrom((i, _) => i.FromOrgUnitId.ToOrgUnit())
                )
                .ForMember(
                    x => x.ToOrgUnits,
                    x => x.MapFrom((i, _) => i.ToOrgUnitIds.Select(u => u.ToOrgUnit()))
                )
                .ForMember(
                    x => x.Subtitle,
                    x => x.MapFrom(i => i.Subtitle)
                )
                .ForMember(
                    x => x.Receiver,
                    x => x.MapFrom(GetReceiver)
                )
                .ForMember(
                    x => x.Initiator,
                    x => x.MapFrom(GetInitiator)
                )
                .AfterMap(AfterConvertFrom);
        }

        private DocumentType GetDocumentType(ProfileHistoryItemDataDTO dto, ProfileHistoryItem _)
        {
            // A null DocumentTypeId falls back to the Demand document type. Any other value is
            // looked up by id through a provider instance fetched on each access.
            return (dto.DocumentTypeId == null)
                ? DocumentTypes.Demand()
                : DocumentTypes.GetType(dto.DocumentTypeId.Value);
        }

        private Profile GetReceiver(ProfileHistoryItemDataDTO dataDTO, ProfileHistoryItem _)
        {
            // Builds the receiver Profile whatever the two lookups return, with no null check as
            // in GetInitiator.
            var employ = dataDTO.ReceiverRealEmployeeId.GetEmployee();
            var appointment = dataDTO.ReceiverAppointmentId.GetAppointment();
            return new Profile(dataDTO.ReceiverProfileType, employ, appointment);
        }

        private Profile GetInitiator(ProfileHistoryItemDataDTO dataDTO, ProfileHistoryItem _)
        {
            // An empty id on either side, or a lookup that finds nothing, gives null.
            // AfterConvertFrom later replaces that null with the document history item's profile,
            // if there is one.
            if (dataDTO.InitiatorRealEmployeeId == Guid.Empty || dataDTO.InitiatorAppointmentId == Guid.Empty)
                return null;

            var employ = dataDTO.InitiatorRealEmployeeId.GetEmployee();
            var appointment = dataDTO.InitiatorAppointmentId.GetAppointment();
            return (employ != null && appointment != null)
                ? new Profile(dataDTO.InitiatorProfileType, employ, appointment)
                : null;
        }

        public void AfterConvertFrom(ProfileHistoryItemDataDTO dataDTO, ProfileHistoryItem entity)
        {
            // An empty Type is replaced by the runtime class name of the history item's command,
            // so a command of class X gives Type "X". This path dereferences DocumentHistoryItem
            // and its Command, so both must be set whenever Type is empty.
            if (entity.Type.IsNullOrEmpty())
                entity.Type = entity.DocumentHistoryItem.Command.GetType().Name;

            // This runs only when GetInitiator returned null. If there is no document history item
            // either, Initiator stays null.
            if (entity.Initiator == null)
                entity.Initiator = entity.DocumentHistoryItem?.Profile;
        }
    }
}
