/*
 * Maps between the Document domain model and its flat DocumentDataDTO through AutoMapper
 * configuration hooks inherited from AutomapperDataDTOConverter. Going to the DTO, relations and
 * several members are ignored, custom fields are converted for the document's type, and
 * AfterConvertTo writes author, number, type and versions as ids and strings. Going back,
 * ConstructUsing builds an empty document from the DTO's type, AutoMapper fills the mapped
 * members, and AfterConvertFrom rebuilds the object graph. It indexes DTO items and entity slots
 * by Id, then relinks back-references, parents, tasks, previous slots, scratch lists and
 * attachments through those ids.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data {
    public class DocumentDataDTOConverter : AutomapperDataDTOConverter<Document, DocumentDataDTO> {
        /// <summary>
        /// Each of these properties calls Service&lt;T&gt;.GetInstance() whenever it is read; no
        /// instance is held in a field.
        /// </summary>
        private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();
        private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();
        private static IDocumentMigrationPatchProvider PatchProvider => Service<IDocumentMigrationPatchProvider>.GetInstance();

        /// <summary>
        /// The DTO's Coordination list is filled from the entity's Empowerment, and
        /// ConfigureFromDTO maps it back the same way. Versions are ignored here because
        /// AfterConvertTo sets them.
        /// </summary>
        protected override void ConfigureToDTO(IMappingExpression<Document, DocumentDataDTO> config) {
            base.ConfigureToDTO(config);

            config
                .ForMember(x => x.Coordination, x => x.MapFrom((d, _) => d.Empowerment))
                .ForMember(x => x.History, x => x.Ignore())
                .ForMember(x => x.Request, x => x.Ignore())
                .ForMember(x => x.UpdateDate, x => x.MapFrom((d, _) => d.GetUpdateDate()))
                .ForMember(x => x.CustomFields, x => x.MapFrom((d, _) => DocumentFieldService.ConvertToDataDTO(d.Type.Id, d.CustomFields)))
                .ForMember(x => x.Corrections, x => x.Ignore())
                .ForMember(x => x.CommandDrafts, x => x.Ignore())
                .ForMember(x => x.Versions, x => x.Ignore())
                .AfterMap(AfterConvertTo);
        }

        /// <summary>
        /// Number, Type, AuthorProfile and Versions are ignored in the member mapping because
        /// AfterConvertFrom sets each of them from the DTO's ids and strings.
        /// </summary>
        protected override void ConfigureFromDTO(IMappingExpression<DocumentDataDTO, Document> config) {
            base.ConfigureFromDTO(config);

            config
                .ForMember(x => x.Empowerment, x => x.MapFrom((d, _) => d.Coordination))
                .ForMember(x => x.Number, x => x.Ignore())
                .ForMember(x => x.Request, x => x.Ignore())
                .ForMember(x => x.Type, x => x.Ignore())
                .ForMember(x => x.AuthorProfile, x => x.Ignore())
                .ForMember(x => x.Versions, x => x.Ignore())
                .ForMember(x => x.CustomFields, x => x.MapFrom((d, _) => (Dictionary<string, object>)DocumentFieldService.ConvertFromDataDTO(d.TypeId, d.CustomFields)))
                .ConstructUsing((x, _) => {
                    // The instance comes from the type's CreateEmptyDocument, so AutoMapper fills
                    // the object that type produces. Id is assigned here, before the member
                    // mapping runs.
                    var document = DocumentTypes.GetType(x.TypeId).CreateEmptyDocument();
                    document.Id = x.Id;

                    return document;
                })
                .AfterMap(AfterConvertFrom);
        }

        public void AfterConvertFrom(DocumentDataDTO dataDTO, Document entity) {
            // If no appointment is found, AuthorProfile keeps whatever the empty document had. An
            // empty real-employee id means the appointment's own employee is the author.
            var authorAppointment = Organization.GetAppointment(dataDTO.AuthorProfileAppointmentId);

            if (authorAppointment != null) {
                var realEmployee = dataDTO.AuthorProfileRealEmployeeId == Guid.Empty
                    ? authorAppointment.Employee
                    : Organization.GetEmployee(dataDTO.AuthorProfileRealEmployeeId);
                    
                entity.AuthorProfile = new Profile(dataDTO.AuthorProfileType, realEmployee, authorAppointment);
            }

            // Dates are parsed with the same DateFormat that AfterConvertTo writes, using the
            // invariant culture. ParseExact throws on any string in another format.
            entity.Versions = dataDTO.Versions.ToDictionary(x => x.Key, x => DateOnly.ParseExact(x.Value, PatchProvider.DateFormat, CultureInfo.InvariantCulture));
            entity.Number = DocumentNumber.ParseExact(dataDTO.Number);

            // DTO items are indexed by Id. ToDictionary throws on duplicate ids, and the indexer
            // lookups below throw KeyNotFoundException when an entity slot has no DTO counterpart.
            var implementationDtoDict = dataDTO.Implementation.ToDictionary(s => s.Id);
            var acquaintanceDtoDict = dataDTO.Acquaintance.ToDictionary(s => s.Id);
            var implementationControlDtoDict = dataDTO.ImplementationControl.ToDictionary(x => x.Id);
            var verificationDtoDict = dataDTO.Verification.ToDictionary(x => x.Id);
            var coordinationDtoDict = dataDTO.Coordination.ToDictionary(x => x.Id);
            var approvementDtoDict = dataDTO.Approvement.ToDictionary(x => x.Id);

            // These are built from the collections AutoMapper has just filled, so every relinked
            // reference points at an instance held by this same entity.
            var implementationDict = entity.Implementation.ToDictionary(x => x.Id);
            var approvementDict = entity.Approvement.ToDictionary(s => s.Id);
            var implementationTasksDict = entity.ImplementationTasks.ToDictionary(x => x.Id);
            var implementationControlDict = entity.ImplementationControl.ToDictionary(x => x.Id);
            var scratchesDict = entity.Scratches.ToDictionary(x => x.Id);

            // A scratch list is looked up only when the slot has a signature and the DTO signature
            // carries a ScratchListId.
            entity.Approvement.ForEach(approvement => {
                approvement.Document = entity;
                approvement.Preapprovement.ForEach(pre => pre.Document = entity);

                if (approvement.Signature != null) {
                    var approvementDto = approvementDtoDict[approvement.Id];

                    if (approvementDto.Signature.ScratchListId.HasValue) {
                        approvement.Signature.ScratchList = scratchesDict.GetOrDefault(approvementDto.Signature.ScratchListId.Value);
                    }
                }
            });

            // Parent and task references are resolved through GetOrDefault. PreviousSlots use the
            // indexer, so every previous id must name an implementation slot of this document.
            entity.Implementation.ForEach(x => {
                x.Document = entity;

                var implementationDto = implementationDtoDict[x.Id];

                x.ParentSlot = approvementDict.GetOrDefault(implementationDto.ParentSlotId);
                x.Task = implementationDto.TaskId != null ? implementationTasksDict.GetOrDefault((Guid)implementationDto.TaskId) : null;
                x.PreviousSlots = implementationDto.PreviousSlotsIds.Select(id => implementationDict[id]).ToList();

                var slotDelegationsDict = implementationDto.Delegations.ToDictionary(dto => dto.Id);
                
                // Delegations are matched by id only within the current slot's DTO.
                x.Delegations.ForEach(d => {
                    var delegationDto = slotDelegationsDict[d.Id];

                    d.Task = delegationDto.TaskId!=null ? implementationTasksDict.GetOrDefault((Guid)delegationDto.TaskId) : null;
                });
            });

            entity.ImplementationControl.ForEach(x => {
                var implementationControlDto = implementationControlDtoDict[x.Id];

                x.ImplementationTask = implementationTasksDict.GetOrDefault(implementationControlDto.ImplementationTaskId);
                // GranterSeat points at another implementation-control slot of the same document,
                // looked up with the indexer.
                x.GranterSeat = implementationControlDto.GranterSeatId != null ? implementationControlDict[(Guid)implementationControlDto.GranterSeatId] : null;
            });

            entity.Verification.ForEach(x => {
                var verficationDto = verificationDtoDict[x.Id];
                x.Document = entity;
                // Each verification must reference an implementation slot of this document.
                x.ImplementationSlot = implementationDict[verficationDto.ImplementationSlotId];
            });

            entity.Acquaintance.ForEach(x => {
                x.Document = entity;

                var acqDto = acquaintanceDtoDict[x.Id];
                x.ParentSlot = approvementDict.GetOrDefault(acqDto.ParentSlotId);
            });

            entity.Empowerment.ForEach(x => {
                x.Document = entity;

                // Empowerment was mapped from the DTO's Coordination, so its items share ids with
                // coordinationDtoDict.
                var coordDto = coordinationDtoDict[x.Id];

                if (coordDto.ScratchList != null) {
                    x.ScratchList = scratchesDict.GetOrDefault(coordDto.ScratchList.Id);
                }
            });

            // An empty TypeId falls back to DemandTypeFactory<Document>.DocumentTypeId.
            entity.Type = dataDTO.TypeId == Guid.Empty
                ? DocumentTypes.GetType(DemandTypeFactory<Document>.DocumentTypeId)
                : DocumentTypes.GetType(dataDTO.TypeId);

            var attachments = entity.GetAllAttachments(true);
            // The snapshot attachments are ordered newest version first and the query is evaluated
            // lazily for each scratch.
            var diffAttachments = entity.DiffSnapshots.OrderByDescending(x => x.Version).SelectMany(x => x.GetAllAttachments(true));

            // For resolution scratches, the attachment is searched first among the document's own
            // attachments, where SingleOrDefault throws if two match. Otherwise it comes from the
            // first snapshot match. Example: if the id appears in snapshots with versions 3 and 1,
            // the version 3 attachment wins. Single throws unless the DTO holds exactly one
            // scratch with that id.
            entity.Scratches.SelectMany(x => x.Scratches).Where(x => x.Target == ScratchTarget.Resolution)
                .ForEach(x => {
                    var snapshotScratch = dataDTO.Scratches.SelectMany(s => s.Scratches).Single(s => s.Id == x.Id);

                    x.Attachment = attachments.SingleOrDefault(a => a.Id == snapshotScratch.Attachment?.Id)
                        ?? diffAttachments.FirstOrDefault(a => a.Id == snapshotScratch.Attachment?.Id);
                });
    
            entity.CommandDrafts.ForEach(x => x.Document = entity);
        }

        /// <summary>
        /// Reads AuthorProfile with its Appointment and RealEmployee, as well as Number and Type,
        /// without null checks. Versions are the latest patch versions for the type, not
        /// entity.Versions, each formatted with DateFormat so that AfterConvertFrom can parse them
        /// back.
        /// </summary>
        public void AfterConvertTo(Document entity, DocumentDataDTO dataDTO) {
            dataDTO.AuthorProfileAppointmentId = entity.AuthorProfile.Appointment.Id;
            dataDTO.AuthorProfileRealEmployeeId = entity.AuthorProfile.RealEmployee.Id;
            dataDTO.AuthorProfileType = entity.AuthorProfile.Type;
            dataDTO.Number = entity.Number.ToString();
            dataDTO.TypeId = entity.Type.Id;
            dataDTO.Versions = PatchProvider.GetLatestVersions(entity.Type.Id).ToDictionary(x => x.Key, x => x.Value.ToString(PatchProvider.DateFormat));
        }
    }
}
