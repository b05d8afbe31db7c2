/*
 * Configures AutoMapper in both directions between the add-receivers document command and its
 * mobile DTO, on top of the shared document command mapping. In the DTO-to-command direction, two
 * approvement-slot members are left out. In the command-to-DTO direction, the current receivers
 * and the document type are taken from the command's document, and a null document gives an empty
 * list and a null type.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Converters.Public;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Employee;
using Demands.Application.Mobile;

namespace Demands.Core.Converters.Mobile.Command
{
public class AddReceiversDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<AddReceiversDocumentCommand, AddReceiversDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<AddReceiversDocumentCommandMobileDTO, AddReceiversDocumentCommand> config)
    {
        // The base configuration runs first, so the lines below adjust or extend the shared member
        // mappings rather than replace them.
        base.ConfigureFromDTO(config);
        
        // Ignore stops AutoMapper from writing either slot list from the DTO.
        config.ForMember(x => x.NewApprovementSlots, x => x.Ignore());
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
    }
    
    protected override void ConfigureToDTO(IMappingExpression<AddReceiversDocumentCommand, AddReceiversDocumentCommandMobileDTO> config)
    {
        base.ConfigureToDTO(config);
        
        config.ForMember(x => x.ExistingReceivers, x => x.MapFrom(GetExistingReceivers));
        config.ForMember(x => x.DocumentType, x => x.MapFrom(GetDocumentType));
    }

    List<AppointmentMobileDTO> GetExistingReceivers(AddReceiversDocumentCommand cmd, AddReceiversDocumentCommandMobileDTO dto)
    {
        // With no document there are no slots to read.
        if (cmd.Document == null)
            return [];

        // Each receiver approvement slot adds its Owner's mobile form, in the order the slots are
        // returned.
        return cmd.Document.GetReceiverApprovementSlots().Select(x => x.Owner).Select(x => x.ToMobileDTO()).ToList();
    }

    DocumentTypeMobileDTO? GetDocumentType(AddReceiversDocumentCommand cmd, AddReceiversDocumentCommandMobileDTO dto)
    {
        return cmd.Document?.Type.ToMobileDTO();
    }
}
}
