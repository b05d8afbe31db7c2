/*
 * Builds the tablet DTO for a Document by hand, and only in the Document-to-DTO direction. The
 * author, type and attachments go through their own tablet extensions. Scratch lists and command
 * blanks both depend on the current Profile, so the same document can produce different DTOs for
 * different viewers. Each command is converted by looking up the tablet converter registered for
 * its runtime type through DTOConverter.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.Tablet;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Tablet.DTO.Document;
using Demands.Tablet.DTO.Employee;

namespace Demands.Core.Converters.Tablet;

public class DocumentTabletDTOConverter
    : AutomapperTabletDTOConverter<Document, DocumentTabletDTO>
{
    protected override bool OnlyConvertToDTO => true;

    private IDocumentService DocumentService => Service<IDocumentService>.GetInstance();
    private DTOConverter DTOConverter => Service<DTOConverter>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<Document, DocumentTabletDTO> config)
    {
        base.ConfigureToDTO(config);

        // ConvertUsing replaces AutoMapper's member-by-member mapping for this pair, so ToDTO
        // alone decides every field of the result.
        config.ConvertUsing(ToDTO);       
    }
        
    private DocumentTabletDTO ToDTO(Document self, DocumentTabletDTO a)
    {
        // A null document maps to a null DTO instead of a DTO with empty fields.
        if (self == null) return null;

        return new DocumentTabletDTO
        {
            Id = self.Id,
            Number = self.Number.ToString(),
            State = self.State.ToString(),
            Title = self.Title,
            Author = self.AuthorProfile.Appointment.ToTabletDTO(),
            DocumentType = self.Type.ToTabletDTO(),
            Attachments = self.Attachments.Select(x => x.ToTabletDTO()).ToList(),
            Scratches = GetScratches(self),
            Commands = GetCommands(self),
        };
    }
        
    #region Commands

    private List<object> GetCommands(Document document)
    {
        // The returned list is changed in place by the RemoveAll call below.
        var commands = DocumentService.GetAllCommandsBlanksFor(document, Profile);
        
        // Убираем команду подписания
        commands.RemoveAll(x => x is AcceptDocumentCommand c && c.Slot.Purpose == "ReceiverApproving");

        // Ищем конвертор и вызываем
        var commandsDto = new List<object>();
        foreach (var command in commands)
        {
            var commandType = command.GetType();
            // SingleOrDefault throws if more than one tablet converter matches the type. If none
            // matches it yields null, and that command is then left out of the output.
            var converter = DTOConverter.GetByObjectType(DTOConverterMark.Tablet, commandType).SingleOrDefault();
                
            if (converter is null)
                continue;
                
            var dto = converter.ConvertToDTO(command);    
                
            commandsDto.Add(dto);
        }
            
        return commandsDto;
    }

    #endregion

    #region Scratches

    private List<ScratchListTabletDTO> GetScratches(Document document)
    {
        // Starts with the published lists. The set removes duplicates, so a published list written
        // by the viewer appears only once after the viewer's own lists are added.
        var scratches = new HashSet<ScratchList>(document.Scratches.Where(x => x.IsPublished));
            
        // Adds the viewer's own lists even when they are unpublished, so other people's drafts
        // stay hidden.
        document.Scratches
            .Where(x => x.Author == Profile.RealEmployee)
            .ForEach(x => scratches.Add(x));

        // Lists with a publish time sort first, because true sorts above false in descending
        // order. They are then ordered by time, ascending. For example, times 10:00, none and
        // 09:00 come out as 09:00, 10:00, none.
        return scratches
            .OrderByDescending(x => x.PublishTime.HasValue)
            .ThenBy(x => x.PublishTime)
            .Select(x => x.ToTabletDTO())
            .ToList()
        ;
    }

    #endregion
}
