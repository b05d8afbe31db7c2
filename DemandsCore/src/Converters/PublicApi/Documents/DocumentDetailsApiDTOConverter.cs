/*
 * Builds the document-details DTO for the current Profile: the document, the commands available to
 * that profile, approval slots of each kind, acquaintance and implementation lists, and scratch
 * lists. Each command blank is converted by the API converter for its runtime type. Scratches are
 * limited to published ones plus those the current employee wrote.
 */
using AutoMapper;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Application.Api;
using Demands.DTO.DocumentDetails;
using Demands.Services;
using Solo;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentDetailsApiDTOConverter :
        AutomapperApiDTOConverter<Document, DocumentDetailsApiDTO>
    {
        private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();
        private DTOConverter DTOConverter => Service<DTOConverter>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<Document, DocumentDetailsApiDTO>()
                .ConvertUsing(ToDTO);
        }

        private DocumentDetailsApiDTO ToDTO(Document self, DocumentDetailsApiDTO a)
        {
            // Blanks depend on both the document and Profile, so the command list differs per
            // caller.
            var blanks = DocumentApi.GetAllCommandsBlanksFor(self, Profile);
            var commands = new List<object>();
            foreach (var blank in blanks)
            {
                var commandType = blank.GetType();
                // SingleOrDefault gives null when no converter is registered, so that blank is
                // skipped, but it throws when more than one matches.
                var converter = DTOConverter.GetByObjectType(DTOConverterMark.Api, commandType).SingleOrDefault();
                if (converter != null)
                {
                    var dto = converter.ConvertToDTO(blank);
                    commands.Add(dto);
                }
            }

            // Only the ratifier slot is optional; a missing one yields a null RatifierApprovement
            // rather than an empty list.
            var dtoresult = new DocumentDetailsApiDTO()
            {
                Document = self.ToApiDTO(),
                Commands = commands,
                NoteSticker = self.ToNoteStickerApiDTO(),
                InnerApprovement = self.GetInnerApprovementSlots().Select(x => x.ToApiDTO()).ToList(),
                OuterApprovement = self.GetOuterApprovementSlots().Select(x => x.ToApiDTO()).ToList(),
                RatifierApprovement = self.GetRatifierApprovementSlot()?.ToApiDTO(),
                ReceiverApprovement = self.GetReceiverApprovementSlots().Select(x => x.ToApiDTO()).ToList(),
                Acquaintance = self.Acquaintance
                    .Select(x => x.ToApiDTO())
                    .ToList(),
                Implementation = self.Implementation
                    .Select(x => x.ToApiDTO())
                    .ToList(),
                ImplementationTasks = self.ImplementationTasks
                    .Select(x => x.ToApiDTO())
                    .ToList(),
                Scratches = GetScratches(self)
            };

            return dtoresult;
        }

        private List<Demands.DTO.DocumentDetails.ScratchListApiDTO> GetScratches(Document document)
        {
            // The HashSet keeps a scratch that is both published and authored by the current
            // employee from appearing twice.
            var scratches = new HashSet<ScratchList>(document.Scratches.Where(x => x.IsPublished));
            document.Scratches.Where(x => x.Author == Profile.RealEmployee)
                .ForEach(x => scratches.Add(x));

            // Descending on HasValue puts published scratches first, oldest publish time first,
            // then unpublished ones; times 10:00, none, 09:00 come out as 09:00, 10:00, none.
            return scratches
                .OrderByDescending(x => x.PublishTime.HasValue)
                .ThenBy(x => x.PublishTime)
                .Select(x => x.ToApiDTO())
                .ToList();
        }
    }
}
