/*
 * Converts between domain objects and tablet DTOs through the shared DTOConverter registry, using
 * converters registered under the Tablet mark. The typed overloads look up a converter by the
 * exact entity and DTO type pair. Commands are looked up by their runtime type instead, because
 * one declared command type stands for many concrete ones.
 */
using System;
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command;
using Demands.Tablet.DTO.Employee;
using Demands.Tablet.DTO.Search;
using Demands.Tablet.DTO.Document;

namespace Demands.Application.Tablet
{
    public static class TabletDTOExtensions
    {
        /// <summary>
        /// Each overload fixes both type arguments at compile time. For example, a Document
        /// argument always uses the converter registered for the Document and DocumentTabletDTO
        /// pair, whatever its runtime subtype.
        /// </summary>
        public static DocumentTabletDTO ToTabletDTO(this Document self) => ToDTO<Document, DocumentTabletDTO>(self);
        public static DocumentTypeTabletDTO ToTabletDTO(this DocumentType self) => ToDTO<DocumentType, DocumentTypeTabletDTO>(self);
        public static DocumentListItemTabletDTO ToTabletDTO(this DocumentListItem self) => ToDTO<DocumentListItem, DocumentListItemTabletDTO>(self);
        public static AttachmentTabletDTO ToTabletDTO(this Attachment self) => ToDTO<Attachment, AttachmentTabletDTO>(self);
        public static AppointmentTabletDTO ToTabletDTO(this Appointment self) => ToDTO<Appointment, AppointmentTabletDTO>(self);
        public static EmployeeTabletDTO ToTabletDTO(this Employee self) => ToDTO<Employee, EmployeeTabletDTO>(self);
        public static OrgUnitTabletDTO ToTabletDTO(this OrgUnit self) => ToDTO<OrgUnit, OrgUnitTabletDTO>(self);
        public static ProfileTabletDTO ToTabletDTO(this Profile self) => ToDTO<Profile, ProfileTabletDTO>(self);
        public static TabTabletDTO ToTabletDTO(this Tab self) => ToDTO<Tab, TabTabletDTO>(self);
        public static ScratchListTabletDTO ToTabletDTO(this ScratchList self) => ToDTO<ScratchList, ScratchListTabletDTO>(self);

        /// <summary>
        /// The converter is chosen by self.GetType(), so each concrete command class needs its own
        /// Tablet converter. Single throws if none or several are registered.
        /// </summary>
        public static DocumentCommandTabletDTO ToTabletDTO(this DocumentCommand self) =>
            (DocumentCommandTabletDTO)Service<DTOConverter>.GetInstance()
                .GetByObjectType(DTOConverterMark.Tablet, self.GetType()).Single()
                .ConvertToDTO(self);

        /// <summary>
        /// Picks the converter by the DTO's runtime type and passes the document to it. The result
        /// must be castable to DocumentCommand.
        /// </summary>
        public static DocumentCommand FromTabletDTO(this DocumentCommandTabletDTO self, Document document)
        {
            var command = (DocumentCommand)Service<DTOConverter>.GetInstance()
                .GetByDTOType(DTOConverterMark.Tablet, self.GetType()).Single()
                .ConvertFromDTO(self, document);
            // Document is set after conversion, so the returned command is tied to the given
            // document whatever the converter assigned.
            command.Document = document;

            return command;
        }

        private static TEntity FromDTO<TEntity, TTabletDTO>(TTabletDTO dto, Document document = null) where TTabletDTO : TabletDTO => (TEntity)GetConverter<TEntity, TTabletDTO>().ConvertFromDTO(dto, document);
        private static TTabletDTO ToDTO<TEntity, TTabletDTO>(TEntity entity) where TTabletDTO : TabletDTO => (TTabletDTO)GetConverter<TEntity, TTabletDTO>().ConvertToDTO(entity);

        /// <summary>
        /// Single throws when no converter, or more than one, is registered for the Tablet mark and
        /// this type pair, so every pair used above must have exactly one.
        /// </summary>
        private static IDTOConverter GetConverter<TEntity, TTabletDTO>()
            where TTabletDTO : TabletDTO =>
            Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.Tablet, typeof(TEntity), typeof(TTabletDTO)).Single();
    }
}
